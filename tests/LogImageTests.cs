/*
 * Checks how LogImage assembles log memory from pieces. A piece is kept only when its address
 * equals FirstEmptyByte, and filling stops at IMAGE_SIZE.
 */
using ThermWin;
using Xunit;

namespace ThermWin.Tests
{
    public class LogImageTests
    {
        [Fact]
        public void PieceAtTheWrongAddressIsDropped()
        {
            LogImage.Init();
            LogImage.AddMsgToBuffer(0, new byte[] { 1, 2, 3, 4 });
            // Address 0 is already filled and address 12 would leave a gap after byte 4, so both
            // pieces are ignored.
            LogImage.AddMsgToBuffer(0, new byte[] { 9, 9, 9, 9 });
            LogImage.AddMsgToBuffer(12, new byte[] { 9, 9, 9, 9 });
            Assert.Equal(4, LogImage.FirstEmptyByte);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { LogImage.LogImageBytes[0], LogImage.LogImageBytes[1], LogImage.LogImageBytes[2], LogImage.LogImageBytes[3] });
        }

        [Fact]
        public void ImageStopsAt32K()
        {
            LogImage.Init();
            LogImage.FirstEmptyByte = LogImage.IMAGE_SIZE - 2;
            Assert.False(LogImage.LoggingLoaded());
            // Only 7 and 8 fit before IMAGE_SIZE. Once full, the image counts as loaded.
            LogImage.AddMsgToBuffer(LogImage.IMAGE_SIZE - 2, new byte[] { 7, 8, 9, 10 });
            Assert.Equal(LogImage.IMAGE_SIZE, LogImage.FirstEmptyByte);
            Assert.True(LogImage.LoggingLoaded());
            Assert.Equal(8, LogImage.LogImageBytes[LogImage.IMAGE_SIZE - 1]);
        }
    }
}
