/*
 * Builds localized text keys from ids and puts sprite tags into format strings; a null unitId
 * throws on ToUpper.
 */
namespace Idle
{
    using System;
    using Brivabex.Sl;

    public static class TextUtils
    {
        /// <summary>
        /// "gold" looks up "STR_GOLD".
        /// </summary>
        public static string GetUnitName(string unitId)
        {
            return Root.Instance.Services.Resolve<IText>().GetText("STR_" + unitId.ToUpper());
        }

        public static string GetBuildingName(string unitId)
        {
            return Root.Instance.Services.Resolve<IText>().GetText("STR_BUILDING_" + unitId.ToUpper());
        }

        /// <summary>
        /// The {0} placeholder in inputText receives a sprite tag that names elementName.
        /// </summary>
        public static string InsertElementIconToText(string inputText, string elementName, float iconSize)
        {
            return string.Format(inputText, $"<sprite name=\"{elementName}\">");
        }
    }
}
