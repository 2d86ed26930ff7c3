/*
 * Checks that TextureCoordinate truncates floats toward zero, so 2.9 and −2.9 give 2 and −2, and
 * that distance is straight-line: (3, 4) gives 5.
 */
using ChromaPaint;
using Xunit;

namespace ChromaPaint.Tests
{
    public class TextureCoordinateTests
    {
        [Fact]
        public void FloatsAreTruncatedTowardZeroAndDistanceIsStraight()
        {
            var coordinate = new TextureCoordinate(2.9f, -2.9f);

            Assert.Equal((2, -2), (coordinate.x, coordinate.y));
            Assert.Equal(5, TextureCoordinate.Distance(new TextureCoordinate(0, 0), new TextureCoordinate(3, 4)));
        }
    }
}
