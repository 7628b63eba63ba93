/*
 * Runs the plug-in outside its host by loading a settings file, applying Property=value arguments
 * through the grid fields the plug-in fills, printing those fields, and writing the settings back
 * over the same file. The calls must come in this order: Init before LoadFromArray, OnSelectNode
 * before any argument is matched, and SaveToArray after all edits.
 */
using System;
using System.IO;
using de.welvavia.config_framework;
using plugin_ajax;

namespace example
{
    /// <summary>
    /// does the configurator's part with the plug-in: load the settings, edit them in the grid, save them
    /// </summary>
    public class CProgram
    {
        public static int Main(string[] _args)
        {
            if (_args.Length == 0)
            {
                Console.Error.WriteLine("usage: example SETTINGS.xml [Property=value ...]");
                return 1;
            }
            IPlugin plugin = new CAjax();
            plugin.Init("en", null, new CPluginImageManager());
            // A missing file is not an error: the plug-in keeps its settings from Init, and
            // File.WriteAllBytes then creates the file.
            if (File.Exists(_args[0]))
            {
                plugin.LoadFromArray(File.ReadAllBytes(_args[0]));
            }

            CGridFields fields = new CGridFields();
            plugin.OnSelectNode(fields);
            for (int i = 1; i < _args.Length; i++)
            {
                // A split limit of 2 keeps later '=' signs in the value, so "startURL=a=b" gives
                // "a=b", while an argument without '=' gives a null text.
                string[] pair = _args[i].Split('=', 2);
                string text = (pair.Length > 1) ? pair[1] : null;
                // An unknown property name gives null, none of the type tests below match, and
                // value stays null.
                CGridField field = fields.Fields.Find(f => f.PropertyName == pair[0]);
                object value = null;
                // A list field takes only one of its own items, matched on display text such as "2
                // h"; a checkbox needs text that bool.TryParse accepts; a standard field takes the
                // text unchanged.
                if (field is CGridFieldList list)
                    value = Array.Find(list.Items, item => item.ToString() == text);
                else if (field is CGridFieldCheckbox && bool.TryParse(text, out bool check))
                    value = check;
                else if (field is CGridFieldStandard)
                    value = text;
                // A bad argument is reported and skipped, and the remaining arguments are still
                // applied.
                if (value == null)
                    Console.Error.WriteLine("unknown property or choice: " + _args[i]);
                else
                    field.Value = value;
            }

            Console.WriteLine("help topic: " + fields.HelpTopic);
            foreach (CGridField field in fields.Fields)
            {
                Console.WriteLine(field.Name + ": " + field.Value);
                if (field is CGridFieldList list)
                    Console.WriteLine("    choices: " + string.Join(", ", list.Items));
            }

            byte[] data;
            // The file is rewritten even when no argument was applied.
            plugin.SaveToArray(out data);
            File.WriteAllBytes(_args[0], data);
            return 0;
        }
    }
}
