namespace POS
{
    /// <summary>
    /// A second firm-and-session connection, for work that reads one session while writing another.
    /// </summary>
    public class DataNAccess : DataLAccess
    {
    }
}
