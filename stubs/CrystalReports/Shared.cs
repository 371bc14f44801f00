// Stands in for the Crystal Reports runtime: the export options and parameter types of CrystalDecisions.Shared.
namespace CrystalDecisions.Shared
{
    /// <summary>
    /// Only three formats exist here, unlike Crystal Reports, whose ExportFormatType has many more.
    /// </summary>
    public enum ExportFormatType { Excel, PortableDocFormat, CharacterSeparatedValues }

    public enum ExportDestinationType { DiskFile }

    public class ExportOptions
    {
        public ExportFormatType ExportFormatType { get; set; }
        public object ExportFormatOptions { get; set; }
        public ExportDestinationType ExportDestinationType { get; set; }
        public object ExportDestinationOptions { get; set; }

        public static DiskFileDestinationOptions CreateDiskFileDestinationOptions()
        {
            return new DiskFileDestinationOptions();
        }
    }

    public class DiskFileDestinationOptions
    {
        public string DiskFileName { get; set; }
    }

    public class CharacterSeparatedValuesFormatOptions
    {
    }

    public interface IParameterField
    {
    }

    public class RequestContext
    {
    }
}
