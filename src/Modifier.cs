using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public abstract class Modifier
{
    /// <summary>
    /// Each config names its modifier by the ConfigKey in "Type"; its other keys are the constructor's
    /// arguments in PascalCase, and one that a config lacks is read from the parent config.
    /// </summary>
    public static List<Modifier> ParseModifiers(List<object> configs, Dictionary<string, object> parentConfig)
    {
        List<Modifier> modifiers = new List<Modifier>();
        foreach (Dictionary<string, object> config in configs)
        {
            Type type = typeof(Modifier).Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(Modifier)) && t.GetField("ConfigKey") != null
                && t.GetField("ConfigKey").GetValue(null).Equals(config["Type"]));
            if (type == null)
            {
                Debug.Log("Unknown modifier type: " + config["Type"]);
                continue;
            }

            ConstructorInfo constructor = type.GetConstructors()[0];
            List<object> arguments = new List<object>();
            foreach (ParameterInfo parameter in constructor.GetParameters())
            {
                string key = char.ToUpper(parameter.Name[0]) + parameter.Name.Substring(1);
                object value = config.ContainsKey(key) ? config[key] : parentConfig[key];
                arguments.Add(value is IConvertible ? Convert.ChangeType(value, parameter.ParameterType) : value);
            }
            modifiers.Add((Modifier)constructor.Invoke(arguments.ToArray()));
        }
        return modifiers;
    }
}
