/*
 * Builds small .mot files with Harness.Record and checks what MotFile places in its address window
 * and when EndOfData turns true. Malformed lines must throw with their line number and text.
 */
using System;
using System.IO;
using System.Linq;
using RomObject;
using Xunit;

namespace ProgramLoader.Tests
{
	public class MotFileTests
	{
		private static string Write(params string[] lines)
		{
			string file = Path.Combine(Harness.NewFolder("mot"), "a.mot");
			File.WriteAllLines(file, lines);
			return file;
		}

		[Fact]
		public void ImageHoldsTheWindowsDataWithGapsErased()
		{
			string file = Write(
				Harness.Record(0, 0, 0x41),
				Harness.Record(1, 0x0FFE, 0x01, 0x02, 0x03),
				Harness.Record(2, 0x001100, 0x04),
				Harness.Record(3, 0x000011FE, 0x05, 0x06, 0x07),
				Harness.Record(5, 3),
				Harness.Record(9, 0));
			// In the window 0x1000 to 0x1200, the S1 record puts 0x03 at offset 0, and the two
			// bytes before it fall below the window. The S3 record keeps 0x05 and 0x06, and drops
			// 0x07 at 0x1200.
			MotFile image = new MotFile(file, 0x1000, 0x1200);

			byte[] first = image.Read(256);
			Assert.Equal(new byte[] { 0x03 }.Concat(Enumerable.Repeat((byte)0xFF, 255)), first);
			Assert.False(image.EndOfData());
			byte[] second = image.Read(256);
			Assert.Equal(0x04, second[0]);
			Assert.Equal(new byte[] { 0x05, 0x06 }, second.Skip(254));
			Assert.True(second.Skip(1).Take(253).All(b => b == 0xFF));
			Assert.True(image.EndOfData());
		}

		[Fact]
		public void EndOfDataComesAfterTheFrameWithTheLastByte()
		{
			// The byte at offset 0x2FF sets the data end to 0x300, so three reads of 256 bytes are
			// needed.
			MotFile image = new MotFile(Write(Harness.Record(3, 0xFFF802FF, 0x00)), 0xFFF80000, 0x100000000);
			int frames = 0;
			for (; !image.EndOfData(); frames++)
			{
				image.Read(256);
			}
			Assert.Equal(3, frames);
		}

		/// <summary>
		/// Each line is one fault: a checksum of 00, a count of 6 for five bytes, or the non-hex
		/// pair XX.
		/// </summary>
		[Theory]
		[InlineData("checksum", "S1050000AABB00")]
		[InlineData("count", "S1060000AABBFF")]
		[InlineData("hex", "S1050000AAXX00")]
		public void MalformedLineThrowsNamingIt(string fault, string line)
		{
			string file = Write(Harness.Record(1, 0, 0x00), line);
			Exception e = Assert.ThrowsAny<Exception>(() => new MotFile(file, 0, 0x8000));
			Assert.Contains("line 2", e.Message);
			Assert.Contains(line, e.Message);
		}
	}
}
