using System.Drawing;
using UniLib;

namespace ZalreTia
{
    /// <summary>
    /// The overlay's fonts, made once: 나눔스퀘어라운드 Bold at 36 pt and 8 pt.
    /// </summary>
    public class FontManager : Singleton<FontManager>
    {
        private const string FontName = "나눔스퀘어라운드 Bold";

        public readonly Font customFont36 = new Font(FontName, 36F, FontStyle.Bold, GraphicsUnit.Point, 129);
        public readonly Font customFont8 = new Font(FontName, 8F, FontStyle.Bold, GraphicsUnit.Point, 129);
    }
}
