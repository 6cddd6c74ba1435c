namespace Halcyon.Security.Licensing
{
    /// <summary>
    /// Four bytes of a licence code read as one number, lowest byte first.
    /// </summary>
    public class MachineWord
    {
        public byte B1 { get; set; }

        public byte B2 { get; set; }

        public byte B3 { get; set; }

        public byte B4 { get; set; }

        public uint Number
        {
            get { return (uint)(B1 | B2 << 8 | B3 << 16 | B4 << 24); }
        }
    }
}
