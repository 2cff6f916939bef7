using System.IO;
using ProtoBuf;
using Xunit;

namespace Game.Tests
{
    /// <summary>The reply envelope the game reads from its server keeps its inner reply on the wire.</summary>
    public class ServerEnvelopeTests
    {
        [Fact]
        public void EnvelopeCarriesInnerReply()
        {
            var inner = new poro.S_char_login { char_id = 7 };
            var innerStream = new MemoryStream();
            Serializer.Serialize(innerStream, inner);
            var envelope = new poro.S_common_response { retStat = 0, retAct = "charLogin", retDB = innerStream.ToArray() };
            var stream = new MemoryStream();
            Serializer.Serialize(stream, envelope);
            stream.Position = 0;
            var read = Serializer.Deserialize<poro.S_common_response>(stream);
            Assert.Equal("charLogin", read.retAct);
            Assert.Equal(7, Serializer.Deserialize<poro.S_char_login>(new MemoryStream(read.retDB)).char_id);
        }
    }
}
