// Stand-in for the host program's PlugInContracts assembly, which is not published: only the
// members that the FixedLength plug-in and its host call.
using System;
using System.Collections.Generic;

namespace PlugInContracts
{
    public interface ISearchPattern
    {
        string BeginIndicator { get; set; }
        string EndIndicator { get; set; }
    }

    public interface ILocation
    {
        string id { get; set; }
        string startIndex { get; set; }
        string endIndex { get; set; }
    }

    public interface IProcessor
    {
        void Execute(IReport report);
    }

    public interface IReport
    {
        Dictionary<string, ILocation> Locations { get; set; }
        List<IProcessor> Processors { get; set; }
        ILocation CreateLocationInstance();
        string Read(string locationId);
        void Write(string locationId, string value);
        void Modify(Func<string, string> func, string locationId);
        void Process(string input);
    }
}
