namespace Library.OS.Registry
{
    /// <summary>
    /// One value of a registry key: its name and its value.
    /// </summary>
    public class RegistryRecord
    {
        public RegistryRecord(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        public object Value { get; }
    }
}
