using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Reflection;

namespace Library.Infrastructure
{
    /// <summary>
    /// The text of an enum member's <see cref="DescriptionAttribute"/>, or its name when it has none,
    /// read once per member.
    /// </summary>
    public static class CachedEnumDescription
    {
        private static readonly ConcurrentDictionary<Enum, string> Descriptions = new ConcurrentDictionary<Enum, string>();

        public static string GetCachedDescription(Enum value) =>
            Descriptions.GetOrAdd(value, v =>
                v.GetType().GetField(v.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? v.ToString());
    }
}
