using System.Data;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    /// <summary>
    /// Typed DataSet that LoggingDialog's designer code creates and initializes.
    /// </summary>
    internal class OptionSources : DataSet
    {
    }
}
