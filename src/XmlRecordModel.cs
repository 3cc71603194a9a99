/*
 * Pairs a Success flag with a stream; the model never opens, reads or disposes it.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System.IO;

    public class XmlRecordModel
    {
        public bool Success { get; set; }
        public Stream RecordStream { get; set; }
    }
}
