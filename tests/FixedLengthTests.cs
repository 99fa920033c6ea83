/*
 * Checks the fixed-length report's field handling on one sample line. Each test builds fields from
 * "id:start:end" strings, parses the line, then calls Read, Write, Modify or Process and compares
 * the field text or the whole rebuilt line. The expected values show start as one-based, end as
 * exclusive, and written values padded with spaces or cut to the field's width.
 */
using System;
using System.Collections.Generic;
using PlugInContracts;
using Xunit;

namespace FixedLength.Tests
{
    public class FixedLengthTests
    {
        /// <summary>
        /// Fourteen characters: "NAME1" at one-based 1–5, "0042" at 7–10 and "END" at 12–14.
        /// </summary>
        private const string Line = "NAME1 0042 END";

        // Defines each "id:start:end" field as a host does.
        private static FixedLength Report(params string[] fields)
        {
            var report = new FixedLength();
            foreach (var field in fields)
            {
                var parts = field.Split(':');
                var location = report.CreateLocationInstance();
                location.id = parts[0];
                location.startIndex = parts[1];
                location.endIndex = parts[2];
                // Dictionary.Add throws on a repeated id, so each field id must be unique.
                report.Locations.Add(location.id, location);
            }
            return report;
        }

        [Fact]
        public void ReadTakesOneBasedStartAndExcludesEnd()
        {
            // "name:1:6" covers five characters and "qty:7:11" covers four. A missing id reads as
            // an empty string.
            var report = Report("name:1:6", "qty:7:11");
            report.Parse(Line);
            Assert.Equal("NAME1", report.Read("name"));
            Assert.Equal("0042", report.Read("qty"));
            Assert.Equal("", report.Read("missing"));
        }

        [Fact]
        public void ModifyFitsTheResultToTheFieldAndKeepsTheOriginal()
        {
            var report = Report("qty:7:11", "tail:12:15");
            report.Parse(Line);
            report.Modify(v => v.TrimStart('0'), "qty");
            report.Modify(v => "XX", "missing");
            // "0042" trims to "42", which is padded to "42  " so the later "END" stays in place.
            // The unknown id leaves the line unchanged.
            Assert.Equal("NAME1 42   END", report.ToString());
            Assert.Equal("END", report.Read("tail"));
            Assert.Equal(Line, report.OriginalString);
            // A six-character result is cut to the four-character field.
            report.Modify(v => "123456", "qty");
            Assert.Equal("NAME1 1234 END", report.ToString());
        }

        [Fact]
        public void WriteSetsAFieldAndSkipsAnUnknownId()
        {
            var report = Report("qty:7:11");
            report.Parse(Line);
            report.Write("qty", "7");
            report.Write("missing", "9");
            Assert.Equal("7   ", report.Read("qty"));
            Assert.Equal("NAME1 7    END", report.ToString());
        }

        [Fact]
        public void ProcessRunsProcessorsInListOrder()
        {
            var report = Report("qty:7:11");
            report.Processors = new List<IProcessor>
            {
                new Step(r => r.Write("qty", "1")),
                new Step(r => r.Modify(v => v.Trim() + "2", "qty"))
            };
            // The Write step runs before the Modify step, so "1   " trims to "1" and becomes "12".
            report.Process(Line);
            Assert.Equal("NAME1 12   END", report.ToString());
        }

        [Fact]
        public void BadBoundsThrow()
        {
            // "a" is not a number, and end 20 lies past the 14-character line.
            var report = Report("letters:a:3", "past:12:20");
            report.Parse(Line);
            Assert.Throws<FormatException>(() => report.Read("letters"));
            Assert.Throws<ArgumentOutOfRangeException>(() => report.Modify(v => v, "past"));
        }

        class Step : IProcessor
        {
            private readonly Action<IReport> _action;

            public Step(Action<IReport> action)
            {
                _action = action;
            }

            public void Execute(IReport report)
            {
                _action(report);
            }
        }
    }
}
