/*
 * Holds a report as a mutable text buffer and reads or rewrites fixed-width fields in it, each
 * field looked up by id in Locations as 1-based positions. Parse or Process loads the text. Read
 * copies a field out, while Write and Modify replace it at the same width, so the total length
 * never changes. Process then passes the object to each processor in turn.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PlugInContracts;

namespace FixedLength
{
    public class FixedLength : IReport, ISearchPattern
    {
        private StringBuilder _fixedLengthObject;

        public string BeginIndicator { get => _beginIndicator; set => _beginIndicator = value; }
        public string EndIndicator { get => _endIndicator; set => _endIndicator = value; }
        public string ObjectId { get; set; }
        public Dictionary<string, ILocation> Locations { get; set; }
        /// <summary>
        /// Keeps the text exactly as given to Parse, unaffected by later edits to the buffer.
        /// </summary>
        public string OriginalString { get; private set; }
        public StringBuilder FixedLengthObject => _fixedLengthObject;
        public List<IProcessor> Processors { get; set; }
        /// <summary>
        /// With (?m), the begin pattern matches capital letters at the start of any line, and the
        /// end pattern matches an empty line.
        /// </summary>
        private string _beginIndicator = @"(?m)^[A-Z]*";
        private string _endIndicator = @"^$";

        public FixedLength()
        {
            _fixedLengthObject = new StringBuilder();
            Locations = new Dictionary<string, ILocation>();
        }

        public ILocation CreateLocationInstance()
        {
            // Lets callers build Locations entries without naming the concrete location type.
            return new FixedLengthLocation();
        }

        public FixedLength(string report, char delimiter)
        {
            _fixedLengthObject = new StringBuilder();
            Locations = new Dictionary<string, ILocation>();
            Parse(report);
        }

        public void Parse(string input)
        {
            if (_fixedLengthObject != null)
            {
                _fixedLengthObject = new StringBuilder("");
            }
            OriginalString = input;
            _fixedLengthObject = new StringBuilder(input);
        }

        public string Read(string locationId)
        {
            string value = string.Empty;

            if (Locations.ContainsKey(locationId))
            {
                var location = Locations[locationId];
                // endIndex is exclusive: for "3" and "7", the substring starts at offset 2 with
                // length 4, covering positions 3 to 6. An unknown id gives an empty string, and
                // non-numeric positions make int.Parse throw.
                int startIndex = int.Parse(location.startIndex) - 1;//based 1 to based 0 conversion
                int endIndex = int.Parse(location.endIndex) - 1;
                value = _fixedLengthObject.ToString().Substring(startIndex, endIndex - startIndex);
            }
            return value;
        }

        public void Write(string locationId, string value)
        {
            // The old field content is ignored, and Modify fits the value to the field width.
            Modify(_ => value, locationId);
        }

        public void Process(string input)
        {
            Parse(input);
            // Processors share one buffer, so each one sees the edits of those before it.
            foreach (var processor in Processors)
            {
                processor.Execute(this);
            }
        }

        public override string ToString()
        {
            return _fixedLengthObject.ToString();
        }

        public void Modify(Func<string, string> func, string locationId)
        {
            if (Locations.ContainsKey(locationId))
            {
                var location = Locations[locationId];
                int startIndex = int.Parse(location.startIndex) - 1;//based 1 to based 0 conversion
                int endIndex = int.Parse(location.endIndex) - 1;
                int subStrLength = endIndex - startIndex;
                string toModify = _fixedLengthObject.ToString().Substring(startIndex, subStrLength);
                _fixedLengthObject.Remove(startIndex, subStrLength);
                // The result is filled with spaces or cut to the field's width, so later columns
                // never move either.
                string modified = func.Invoke(toModify).PadRight(subStrLength,' ').Substring(0, subStrLength);
                _fixedLengthObject.Insert(startIndex, modified);
            }
        }
    }

    /// <summary>
    /// Positions are stored as strings and parsed again on every Read or Modify.
    /// </summary>
    class FixedLengthLocation : ILocation
    {
        public string id { get ; set; }
        public string startIndex { get ; set ; }
        public string endIndex { get; set; }
    }
}
