// Stand-in for the maker's Bralerio.Shared.Report, which no registry serves: the parameters
// that the host hands to a report class, and the two interfaces through which it calls one.
using System.Collections.Generic;
using System.Data;

namespace Bralerio.Shared.Report
{
    public class ProcessParameter
    {
        public ProcessParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; set; }
    }

    public class ProcessParameters
    {
        private readonly List<ProcessParameter> parameters = new List<ProcessParameter>();

        public int Count => parameters.Count;

        public void Add(string name, object value)
        {
            parameters.Add(new ProcessParameter(name, value));
        }

        /// <summary>The parameter of that name, or null when there is none.</summary>
        public ProcessParameter Item(string name)
        {
            return parameters.Find(p => p.Name == name);
        }

        public ProcessParameter Item(int index)
        {
            return parameters[index];
        }
    }

    public interface IProcessReportData
    {
        DataSet ProcessReportData(ProcessParameters processParameters);
    }

    public interface IProcessReportDataEx
    {
        DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName);
    }
}
