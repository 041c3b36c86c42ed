using System.Drawing;
using System.Reflection;

namespace ISPlayerAppCaretaker
{
    public static class Images
    {
        /// <summary>
        /// Lists embedded resource names, each followed by CRLF; returns an empty string when there
        /// are none.
        /// </summary>
        public static string GetResources()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var names = assembly.GetManifestResourceNames();

            var sresult = "";
            foreach (var name in names)
            {
                sresult += name + "\r\n";
            }

            return sresult;
        }

        private static Image GetImage(string name)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Looks up ISPlayerAppCaretaker.Resources.<name>.jpg; an unknown name yields a null
            // stream.
            var stream = assembly.GetManifestResourceStream("ISPlayerAppCaretaker.Resources." + name + ".jpg");

            // The stream stays open because GDI+ needs it for the image's lifetime.
            return Image.FromStream(stream);
        }

        /// <summary>
        /// Only exact pairs match, so 32x18 falls back to 16x9 like any unlisted ratio.
        /// </summary>
        public static Image GetUnlicensedImage(int aspectX, int aspectY)
        {
            if (aspectX == 16 && aspectY == 9)
            {
                return GetImage("Unlicenced_16x9");
            }

            if (aspectX == 4 && aspectY == 3)
            {
                return GetImage("Unlicenced_4x3");
            }

            if (aspectX == 3 && aspectY == 4)
            {
                return GetImage("Unlicenced_3x4");
            }

            if (aspectX == 9 && aspectY == 16)
            {
                return GetImage("Unlicenced_9x16");
            }

            return GetImage("Unlicenced_16x9");
        }

        /// <summary>
        /// Uses the same four ratios and 16x9 fallback as GetUnlicensedImage.
        /// </summary>
        public static Image GetBackImage(int aspectX, int aspectY)
        {
            if (aspectX == 16 && aspectY == 9)
            {
                return GetImage("CALLABEX_16x9");
            }

            if (aspectX == 4 && aspectY == 3)
            {
                return GetImage("CALLABEX_4x3");
            }

            if (aspectX == 3 && aspectY == 4)
            {
                return GetImage("CALLABEX_3x4");
            }

            if (aspectX == 9 && aspectY == 16)
            {
                return GetImage("CALLABEX_9x16");
            }

            return GetImage("CALLABEX_16x9");
        }
    }
}
