/*
 * Repacks a normal map into a new image of the same size: the source red values go to alpha, green
 * is copied and inverted, red is filled with 0 and blue with 255.
 */
namespace EvviRex.TextureObject
{
    public class NormalMapCreator
    {
        public NormalMapCreator()
        {
        }

        public static TextureImage ConvertTextureImage(TextureImage nmap)
        {
            TextureImage newImage = new TextureImage(nmap.Size.Width, nmap.Size.Height);
            // RedChannel returns a gray image whose blue byte holds the red value, and the setter
            // reads that blue byte, so red lands in alpha.
            newImage.AlphaChannel = nmap.RedChannel;
            newImage.RedChannel = new TextureImage(nmap.Size.Width, nmap.Size.Height, System.Drawing.Color.Black);
            newImage.GreenChannel = nmap.GreenChannel;
            // Each green byte becomes 255 minus itself, e.g. 200 becomes 55.
            newImage.InvertChannel(TextureChannel.Green);
            newImage.BlueChannel = new TextureImage(nmap.Size.Width, nmap.Size.Height, System.Drawing.Color.White);
            return newImage;
        }

    }
}
