/*
 * Exposes each embedded image or sound as a property that opens the manifest resource by file name
 * on every read.
 */
using System.Drawing;
using System.IO;
using System.Reflection;

namespace BackgammonMobile
{
    /// <summary>
    /// The board's art and sounds, read from the files embedded from src/Resources/. The files
    /// there are placeholders: plain-coloured images and silent sounds.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each read decodes a new Bitmap from a fresh stream, so callers get their own image to
        /// keep or dispose.
        /// </summary>
        public static Image Background
        {
            get
            {
                return LoadBitmap("Background.png");
            }
        }

        public static Image WhiteBack
        {
            get
            {
                return LoadBitmap("WhiteBack.png");
            }
        }

        public static Image BrownBack
        {
            get
            {
                return LoadBitmap("BrownBack.png");
            }
        }

        public static Bitmap RedSm
        {
            get
            {
                return LoadBitmap("RedSm.png");
            }
        }

        public static Bitmap BlueSm
        {
            get
            {
                return LoadBitmap("BlueSm.png");
            }
        }

        /// <summary>
        /// Returns a new, unread stream on each access, ready to hand to a Sound.
        /// </summary>
        public static Stream Eaten
        {
            get
            {
                return Open("Eaten.wav");
            }
        }

        public static Stream Click
        {
            get
            {
                return Open("Click.wav");
            }
        }

        private static Bitmap LoadBitmap(string name)
        {
            return new Bitmap(Open(name));
        }

        private static Stream Open(string name)
        {
            // The resource name is the default namespace, folder and file joined by dots, e.g.
            // BackgammonMobile.Resources.Click.wav; a name with no matching resource gives null.
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("BackgammonMobile.Resources." + name);
        }
    }
}
