// A stand-in for the game's TaleWorlds.Core (only what the module uses).
using System;
using System.Collections.Generic;

namespace TaleWorlds.Core
{
    public class CharacterCode
    {
        public string Code { get; private set; }
        public uint Color1 { get; set; }
        public uint Color2 { get; set; }

        public string CreateNewCodeString()
        {
            return Color1.ToString("X8") + Color2.ToString("X8");
        }

        public static CharacterCode CreateFrom(string code)
        {
            return new CharacterCode
            {
                Code = code,
                Color1 = Convert.ToUInt32(code.Substring(0, 8), 16),
                Color2 = Convert.ToUInt32(code.Substring(8, 8), 16)
            };
        }
    }

    public class BannerData
    {
        public BannerData(int colorId, int colorId2)
        {
            ColorId = colorId;
            ColorId2 = colorId2;
        }

        public int ColorId { get; set; }
        public int ColorId2 { get; set; }
    }

    public class Banner
    {
        // Entry 0 is the background, the rest are icons.
        public List<BannerData> BannerDataList { get; } = new List<BannerData>();

        public void ChangePrimaryColor(uint color)
        {
            var colorId = BannerManager.GetColorId(color);
            if (colorId < 0) return;
            BannerDataList[0].ColorId = colorId;
            BannerDataList[0].ColorId2 = colorId;
        }
    }

    public static class BannerManager
    {
        // The host fills the palette; a colour's id is its place in it.
        public static List<uint> ColorPalette { get; } = new List<uint>();

        public static int GetColorId(uint color)
        {
            return ColorPalette.IndexOf(color);
        }
    }

    public enum BodyMeshMaturityType
    {
        Child,
        Adult
    }

    public static class FaceGen
    {
        public static BodyMeshMaturityType GetMaturityTypeWithAge(float age)
        {
            return age < 18 ? BodyMeshMaturityType.Child : BodyMeshMaturityType.Adult;
        }
    }

    public class ItemObject
    {
    }

    public class ImageIdentifier
    {
        public ImageIdentifier(ItemObject itemObject, string bannerCode)
        {
            BannerCode = bannerCode;
        }

        public string BannerCode { get; }
    }
}
