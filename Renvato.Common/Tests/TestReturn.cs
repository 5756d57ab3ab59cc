namespace Renvato.Common.Tests
{
    /// <summary>
    ///     What a benchmark program reported. The disk test gives write then read in Results.
    /// </summary>
    public class TestReturn
    {
        public string TestGuid { get; set; }

        public string Name { get; set; }

        public ulong[] Results { get; set; }

        public string Hmac { get; set; }
    }
}
