/*
 * Builds one 16x16, 32-bit ImageList of icons embedded in the assembly, for use by a tree view,
 * and hands out the string keys that select images from it. Each OtherIcon value is added once.
 * Each DeviceIcon value is added twice: once plain, and once with a small alarm overlay drawn in
 * its top-left corner. GetImageKey uses the same format strings as GetImageList, so its keys
 * resolve only in a list that GetImageList built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace PcHostGui
{
    public static class DeviceTreeIconFactory
    {
        public enum DeviceIcon { Green, Red, Gray, Yellow, Black}
        public enum OtherIcon { Info, Add, Delete, Clear, Left, Right, Split }

        private const int ImageHeight = 16;
        private const int ImageWidth = 16;
        private const ColorDepth ImageColorDepth = ColorDepth.Depth32Bit;
        /// <summary>
        /// The key joins the enum name and the bool as text, for example Red with alarm gives
        /// "device_Red_True".
        /// </summary>
        private const string DeviceImgKeyFmt = "device_{0}_{1}";
        private const string OtherImgKeyFmt = "other_{0}";


        /// <summary>
        /// The overlay is loaded the first time an alarmed image is needed and is reused on later
        /// calls.
        /// </summary>
        private static Bitmap alarmImg;

        /// <summary>
        /// Maps each device state to its embedded ball icon; any value outside the five named ones,
        /// such as a cast integer, throws ApplicationException.
        /// </summary>
        private static Bitmap GetImageForBase(DeviceIcon icon)
        {
            switch (icon)
            {
                case DeviceIcon.Green:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.grball.ico");
                case DeviceIcon.Red:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.rdball.ico");
                case DeviceIcon.Gray:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.gyball.ico");
                case DeviceIcon.Yellow:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.ylball.ico");
                case DeviceIcon.Black:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.bkball.ico");

                default:
                    throw new ApplicationException();
            }
        }

        private static Bitmap GetImageForBase(OtherIcon icon)
        {
            switch (icon)
            {
                case OtherIcon.Info:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.info.ico");
                case OtherIcon.Add:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.add.png");
                case OtherIcon.Delete:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.delete.png");
                case OtherIcon.Clear:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.cross.png");
                case OtherIcon.Left:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.arrow_left.png");
                case OtherIcon.Right:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.arrow_right.png");
                case OtherIcon.Split:
                    return PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.arrow_divide.png");

                default:
                    throw new ApplicationException();
            }
        }

        /// <summary>
        /// Without alarm the base bitmap itself is returned; with alarm a copy is drawn on, so the
        /// plain entry that shares this base stays unmarked.
        /// </summary>
        private static Bitmap GetFilteredImage(Bitmap baseImg, bool alarm)
        {
            if (!alarm)
            {
                return baseImg;
            }

            if (alarmImg == null)
            {
                alarmImg = PcHostGuiCommon.GetEmbeddedBitmap("PcHostGui.images.tinyalarm.png");
            }

            Bitmap ret = new Bitmap(baseImg);

            using (Graphics g = Graphics.FromImage(ret))
            {
                if (alarm)
                {
                    // The overlay is drawn at its own size at the origin; the ImageList then fits
                    // each added image to 16x16.
                    g.DrawImage(alarmImg, 0, 0, alarmImg.Width, alarmImg.Height);
                }
            }

            return ret;
        }

        public static ImageList GetImageList()
        {
            ImageList ret=new ImageList();
            ret.ImageSize= new Size(ImageWidth, ImageHeight);
            ret.ColorDepth = ImageColorDepth;

            foreach(OtherIcon icon in Enum.GetValues(typeof(OtherIcon)))
            {
                Bitmap img=GetImageForBase(icon);
                string imgKey=string.Format(OtherImgKeyFmt, icon);
                ret.Images.Add(imgKey, img);
            }

            foreach(DeviceIcon icon in Enum.GetValues(typeof(DeviceIcon)))
            {
                Bitmap baseImg=GetImageForBase(icon);

                // False comes first, so each device icon adds its plain entry before its alarmed
                // one.
                foreach(bool alarmed in new bool[] {false, true})
                {
                    string imgKey=string.Format(DeviceImgKeyFmt, icon, alarmed);
                    ret.Images.Add(imgKey, GetFilteredImage(baseImg, alarmed));
                }
            }
            return ret;
        }

        /// <summary>
        /// For example, Gray without alarm gives "device_Gray_False", which matches the key
        /// GetImageList stored.
        /// </summary>
        public static string GetImageKey(DeviceIcon icon, bool alarmed)
        {
            return string.Format(DeviceImgKeyFmt, icon, alarmed);
        }

        public static string GetImageKey(OtherIcon icon)
        {
            return string.Format(OtherImgKeyFmt, icon);
        }

    }
}
