// Stand-in for the AmplitudeSharp analytics service, which is not served here and whose server
// can't be reached: it keeps the identified user and every tracked event, and writes the events it
// holds to the persistence stream on Uninitialize, reading them back on the next Initialize. No
// event leaves this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace AmplitudeSharp
{
    public enum LogLevel
    {
        Warning,
        Error
    }

    public class UserProperties
    {
        public string UserId { get; set; }

        public string AppVersion { get; set; }

        public Dictionary<string, object> ExtraProperties { get; } = new Dictionary<string, object>();
    }

    public class DeviceProperties
    {
        public string OSName { get; set; }

        public string Platform { get; set; }

        public string Language { get; set; }
    }

    /// <summary>
    /// One tracked event with the user it was tracked for.
    /// </summary>
    public class AmplitudeEvent
    {
        public string EventType { get; set; }

        public string UserId { get; set; }

        public object Properties { get; set; }

        public DateTime Time { get; set; }
    }

    public class AmplitudeService : IDisposable
    {
        private readonly object _lock = new object();
        private readonly List<AmplitudeEvent> _events = new List<AmplitudeEvent>();
        private readonly Action<LogLevel, string> _logger;
        private UserProperties _user;

        private AmplitudeService(Action<LogLevel, string> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The events not sent yet, in the order they were tracked.
        /// </summary>
        private IReadOnlyList<AmplitudeEvent> Events
        {
            get
            {
                lock (_lock) return _events.ToArray();
            }
        }

        public static AmplitudeService Initialize(string apiKey, Action<LogLevel, string> logger = null, Stream persistenceStream = null)
        {
            var service = new AmplitudeService(logger);
            if (persistenceStream == null) return service;

            using (var reader = new StreamReader(persistenceStream, Encoding.UTF8))
            {
                try
                {
                    service._events.AddRange(JsonConvert.DeserializeObject<List<AmplitudeEvent>>(reader.ReadToEnd()) ?? new List<AmplitudeEvent>());
                }
                catch (JsonException e)
                {
                    logger?.Invoke(LogLevel.Warning, "Saved events are unreadable: " + e.Message);
                }
            }

            return service;
        }

        public void Identify(UserProperties user, DeviceProperties device)
        {
            lock (_lock) _user = user;
        }

        public void Track(string eventName, object properties = null)
        {
            lock (_lock) _events.Add(new AmplitudeEvent { EventType = eventName, UserId = _user?.UserId, Properties = properties, Time = DateTime.UtcNow });
        }

        public Task TrackAsync(string eventName, object properties = null)
        {
            Track(eventName, properties);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the events it holds to the stream, replacing what the stream held, and closes it.
        /// </summary>
        public void Uninitialize(Stream persistenceStream)
        {
            if (persistenceStream == null)
            {
                _logger?.Invoke(LogLevel.Error, "No stream to save the events to");
                return;
            }

            using (var writer = new StreamWriter(persistenceStream, new UTF8Encoding(false)))
            {
                persistenceStream.SetLength(0);
                writer.Write(JsonConvert.SerializeObject(Events));
            }
        }

        public void Dispose()
        {
            lock (_lock) _user = null;
        }
    }
}
