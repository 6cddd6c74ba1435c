namespace Halcyon.Security.Licensing
{
    /// <summary>
    /// Two bytes of a licence code read as a number of days, lowest byte first.
    /// </summary>
    public class DateWord
    {
        public byte Low { get; set; }

        public byte High { get; set; }

        public int Number
        {
            get { return Low | High << 8; }
        }
    }
}
