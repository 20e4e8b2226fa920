using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Shared.Core.Extender
{
    public static class EnumExtender
    {
        /// <summary>The values of the enum, in declaration order.</summary>
        public static List<T> ToList<T>() where T : Enum => Enum.GetValues(typeof(T)).Cast<T>().ToList();

        /// <summary>The value's [Description], else its name.</summary>
        public static string GetDescription(this Enum value) =>
            value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
    }
}
