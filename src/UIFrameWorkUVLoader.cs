/*
 * Builds the fixed table that tells the interface where each named image lies inside one shared
 * texture sheet. A single static method empties the caller's list and refills it with one entry
 * per image. Each entry pairs a name with a normalized rectangle and a flag that marks theme
 * images. Nothing is kept between calls, so every call yields the same entries in the same order,
 * and the caller gets its own list instance back.
 */
using System.Collections.Generic;
using Mowbol.Unity.Interfaces;
using Mowbol.Unity.UI;
using UnityEngine;

public static class UIFrameWorkUVLoader
{
    /// <summary>
    /// Fills and returns the argument rather than a new list, so the caller keeps using the
    /// reference it already holds. A null argument fails at the Clear call with a
    /// NullReferenceException before anything is added. Every entry is built from literals, so the
    /// result never depends on what the list held before.
    /// </summary>
    public static List<ITextureUVMapItem> LoadUVMap(List<ITextureUVMapItem> list)
    {
        // Clearing first makes repeated calls give the same result; without it each call would
        // append another full copy of the table, leaving every name in the list two or more times.
        list.Clear();
            // Each Rect is (x, y, width, height) given as fractions of the sheet. For this entry
            // the area runs from x 0.2978516 to 0.6728516 and from y 0.3798828 to 0.5673828. The
            // entry named logo, in the same column, starts at y 0.5722656, which is 0.0048828
            // further on.
            list.Add(new TextureUVMapItem
                {TextureName = @"BribeTro logo", IsThemeItem = false, TextureRect = new Rect(0.2978516f, 0.3798828f, 0.375f, 0.1875f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"BribeTroCenterFieldCircle", IsThemeItem = false, TextureRect = new Rect(0, 0.6777344f, 0.1875f, 0.1875f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"endGameDialogbackground", IsThemeItem = false, TextureRect = new Rect(0.2978516f, 0.8208008f, 0.1831055f, 0.1098633f),});
            // The football entry starts at the same y, 0.3798828, as BribeTro logo. It ends at x
            // 0.2929688, which is 0.0048828 before BribeTro logo begins at 0.2978516.
            list.Add(new TextureUVMapItem
                {TextureName = @"football", IsThemeItem = false, TextureRect = new Rect(0, 0.3798828f, 0.2929688f, 0.2929688f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"HTP_hand", IsThemeItem = false, TextureRect = new Rect(0.4858398f, 0.8745117f, 0.07324219f, 0.07324219f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"HTP_play", IsThemeItem = false, TextureRect = new Rect(0.6777344f, 0.6313477f, 0.07324219f, 0.07324219f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"HTP_target", IsThemeItem = false, TextureRect = new Rect(0.5639648f, 0.8745117f, 0.07324219f, 0.07324219f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"icon", IsThemeItem = false, TextureRect = new Rect(0.2353516f, 0.8701172f, 0.05273438f, 0.05273438f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"logo", IsThemeItem = false, TextureRect = new Rect(0.2978516f, 0.5722656f, 0.375f, 0.1450195f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"logo2", IsThemeItem = false, TextureRect = new Rect(0.3798828f, 0, 0.375f, 0.2993164f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"N logo with eagle_all other spots_horizontal_white", IsThemeItem = false, TextureRect = new Rect(0.2978516f, 0.722168f, 0.375f, 0.09375f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"N logo with eagle_Center Court_black", IsThemeItem = false, TextureRect = new Rect(0, 0, 0.375f, 0.375f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"net", IsThemeItem = false, TextureRect = new Rect(0.6777344f, 0.3798828f, 0.1464844f, 0.1464844f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"Zalmelin", IsThemeItem = false, TextureRect = new Rect(0.3798828f, 0.3041992f, 0.1899414f, 0.05957031f),});
            // Names are stored exactly as written, with case, spaces, hyphens and apostrophes
            // kept. Nothing checks for two entries with the same name; in this table each name
            // appears only once.
            list.Add(new TextureUVMapItem
                {TextureName = @"Survivor's-Remorse", IsThemeItem = false, TextureRect = new Rect(0.6777344f, 0.5722656f, 0.1972656f, 0.05419922f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"Thank-You", IsThemeItem = false, TextureRect = new Rect(0, 0.8701172f, 0.2304688f, 0.1157227f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"transparent", IsThemeItem = false, TextureRect = new Rect(0.7099609f, 0.3271484f, 0.01806641f, 0.01806641f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"white", IsThemeItem = false, TextureRect = new Rect(0.7329102f, 0.3041992f, 0.01806641f, 0.01806641f),});
            // This entry and every one after it has IsThemeItem set to true, and every entry
            // before it has false. The table therefore lists all non-theme images first and all
            // theme images after them.
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonCenter1_Active", IsThemeItem = true, TextureRect = new Rect(0.8798828f, 0.5722656f, 0.1054688f, 0.04882813f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonCenter1_Normal", IsThemeItem = true, TextureRect = new Rect(0.7558594f, 0.6313477f, 0.1054688f, 0.04882813f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonCenter_Active", IsThemeItem = true, TextureRect = new Rect(0.7597656f, 0.3344727f, 0.1303711f, 0.04052734f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonCenter_Normal", IsThemeItem = true, TextureRect = new Rect(0.574707f, 0.3041992f, 0.1303711f, 0.04052734f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonCenterLong_Active", IsThemeItem = true, TextureRect = new Rect(0.2978516f, 0.9355469f, 0.1831055f, 0.04882813f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonCenterLong_Normal", IsThemeItem = true, TextureRect = new Rect(0.4858398f, 0.8208008f, 0.1831055f, 0.04882813f),});
            // The thinnest rectangles, such as this 0.002929688 by 0.01953125 strip, lie side by
            // side. The ButtonLeft, ButtonRight, TextBoxNormalLeft and TextBoxNormalRight strips
            // all share y 0.3500977 and step along x by 0.0078125, from 0.7099609 to 0.7490234.
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonLeft_Active", IsThemeItem = true, TextureRect = new Rect(0.7333984f, 0.3500977f, 0.002929688f, 0.01953125f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonLeft_Normal", IsThemeItem = true, TextureRect = new Rect(0.7099609f, 0.3500977f, 0.002929688f, 0.01953125f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonRight_Active", IsThemeItem = true, TextureRect = new Rect(0.7177734f, 0.3500977f, 0.002929688f, 0.01953125f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ButtonRight_Normal", IsThemeItem = true, TextureRect = new Rect(0.7255859f, 0.3500977f, 0.002929688f, 0.01953125f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"HTP_PlayButton", IsThemeItem = true, TextureRect = new Rect(0.1923828f, 0.6777344f, 0.09375f, 0.08935547f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"HTP_StartButton", IsThemeItem = true, TextureRect = new Rect(0.8291016f, 0.3798828f, 0.1289063f, 0.1552734f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"NavigationBarBlack_Normal", IsThemeItem = true, TextureRect = new Rect(0.6777344f, 0.53125f, 0.07324219f, 0.02587891f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"NavigationBarBlue", IsThemeItem = true, TextureRect = new Rect(0.574707f, 0.3496094f, 0.07324219f, 0.01806641f),});
            // This square is the same size as the transparent and white entries. Together they sit
            // at x 0.7099609 or 0.7329102 and at y 0.3041992 or 0.3271484.
            list.Add(new TextureUVMapItem
                {TextureName = @"NavigationBarBlue_Normal", IsThemeItem = true, TextureRect = new Rect(0.7099609f, 0.3041992f, 0.01806641f, 0.01806641f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"PanelBackground_Normal", IsThemeItem = true, TextureRect = new Rect(0.7597656f, 0, 0.1831055f, 0.3295898f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"PlayBtn_Active", IsThemeItem = true, TextureRect = new Rect(0.8662109f, 0.6313477f, 0.09375f, 0.046875f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"PlayBtn_Normal", IsThemeItem = true, TextureRect = new Rect(0.6777344f, 0.7094727f, 0.09375f, 0.046875f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"Target_Normal", IsThemeItem = true, TextureRect = new Rect(0.1923828f, 0.7719727f, 0.07910156f, 0.07421875f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"TextBoxNormalCenter", IsThemeItem = true, TextureRect = new Rect(0.8950195f, 0.3344727f, 0.0009765625f, 0.02636719f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"TextBoxNormalLeft", IsThemeItem = true, TextureRect = new Rect(0.7412109f, 0.3500977f, 0.002929688f, 0.01953125f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"TextBoxNormalRight", IsThemeItem = true, TextureRect = new Rect(0.7490234f, 0.3500977f, 0.002929688f, 0.01953125f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ToggleButtonActive", IsThemeItem = true, TextureRect = new Rect(0.652832f, 0.3496094f, 0.04882813f, 0.01171875f),});
            list.Add(new TextureUVMapItem
                {TextureName = @"ToggleButtonInactive", IsThemeItem = true, TextureRect = new Rect(0.1923828f, 0.8510742f, 0.04882813f, 0.01171875f),});
            // Returns the list that was passed in, now holding 42 entries: 18 non-theme entries
            // followed by 24 theme entries.
            return list;
        }


    
}
