// Example host: stands in for the unpublished program that loads report plug-ins, and does its
// part and no more. Usage: FILE FIELD..., where FIELD is id:start:end or id:start:end=value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using PlugInContracts;

namespace Host
{
    class Program
    {
        static void Main(string[] args)
        {
            var report = new FixedLength.FixedLength();
            report.Processors = new List<IProcessor>();
            for (int i = 1; i < args.Length; i++)
            {
                var field = args[i].Split('=', 2);
                var bounds = field[0].Split(':');
                var location = report.CreateLocationInstance();
                location.id = bounds[0];
                location.startIndex = bounds[1];
                location.endIndex = bounds[2];
                report.Locations.Add(location.id, location);
                if (field.Length > 1)
                {
                    report.Processors.Add(new WriteStep(location.id, field[1]));
                }
            }

            // The report begins at the first match of BeginIndicator and ends before the next
            // match of EndIndicator, or at the end of the file.
            string text = File.ReadAllText(args[0]);
            var begin = Regex.Match(text, report.BeginIndicator, RegexOptions.Multiline);
            var end = new Regex(report.EndIndicator, RegexOptions.Multiline).Match(text, begin.Index);
            int endIndex = end.Success ? end.Index : text.Length;
            report.Process(text.Substring(begin.Index, endIndex - begin.Index));

            Console.Write(report.ToString());
            foreach (var id in report.Locations.Keys)
            {
                Console.WriteLine($"{id}: [{report.Read(id)}]");
            }
        }
    }

    // Stands for one of the host's processors: it writes a value into a field.
    class WriteStep : IProcessor
    {
        private readonly string _id;
        private readonly string _value;

        public WriteStep(string id, string value)
        {
            _id = id;
            _value = value;
        }

        public void Execute(IReport report)
        {
            report.Write(_id, _value);
        }
    }
}
