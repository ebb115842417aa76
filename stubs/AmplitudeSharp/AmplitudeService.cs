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
        private UserProperties _user;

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

        /// <param name="logger">Not used: no caller passes one.</param>
        /// <param name="persistenceStream">Its events are read back; unreadable ones are dropped.</param>
        public static AmplitudeService Initialize(string apiKey, object logger = null, Stream persistenceStream = null)
        {
            var service = new AmplitudeService();
            if (persistenceStream == null) return service;

            using (var reader = new StreamReader(persistenceStream, Encoding.UTF8))
            {
                try
                {
                    service._events.AddRange(JsonConvert.DeserializeObject<List<AmplitudeEvent>>(reader.ReadToEnd()) ?? new List<AmplitudeEvent>());
                }
                catch (JsonException)
                {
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
            if (persistenceStream == null) return;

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
