/*
 * Holds string codes for device models and relative paths to their images under images/. Some type
 * codes, such as MV2's sibling MA2, DFP2 and DFC, have no image constant of their own.
 * DEFAULT_CASE_IMAGE is the only SVG path.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Common;

public static class DevicesConstants
{
    public const string MV1_TYPE = "MV1";
    public const string MV1_IMAGE = "images/mv1.png";
    public const string MV2_TYPE = "MV2";
    public const string MA2_TYPE = "MA2";
    public const string MV2_IMAGE = "images/mv2.png";
    /// <summary>
    /// The separators differ between codes, hyphen in DELTA-VZW and EDGE-2 and underscore in
    /// DELTA_BASE and EDGE_2_PRO, so a code must match exactly.
    /// </summary>
    public const string DELTA_VZW_TYPE = "DELTA-VZW";
    public const string DELTA_GREEN_IMAGE = "images/delta_green.png";
    public const string DELTA_BASE_TYPE = "DELTA_BASE";
    public const string DELTA_BASE_IMAGE = "images/delta_base.png";
    public const string DELTA_TYPE = "DELTA";
    public const string DELTA_IMAGE = "images/delta.png";
    public const string EDGE_2_PRO_TYPE = "EDGE_2_PRO";
    public const string EDGE_2_PRO_IMAGE = "images/edge_2_pro.png";
    public const string EDGE_2_TYPE = "EDGE-2";
    public const string EDGE_2_IMAGE = "images/edge_2.png";
    public const string EDGE_PRO_TYPE = "EDGE_PRO";
    public const string EDGE_PRO_IMAGE = "images/edge_pro.png";
    /// <summary>
    /// EDGE is a prefix of EDGE_PRO, EDGE-2 and EDGE_2_PRO, so only an exact comparison tells them
    /// apart.
    /// </summary>
    public const string EDGE_TYPE = "EDGE";
    public const string EDGE_IMAGE = "images/edge_new.png";
    public const string EXO_TYPE = "EXO";
    public const string EXO_IMAGE = "images/exo.png";
    /// <summary>
    /// The code 6000i differs from 6000 only by its trailing i, so a prefix or contains test on
    /// "6000" would match both.
    /// </summary>
    public const string TYPE_6000i = "6000i";
    public const string IMAGE_6000_GRAY = "images/x_6000_gray.png";
    public const string TYPE_6000 = "6000";
    public const string IMAGE_6000 = "images/x_6000.png";
    public const string TYPE_7000i = "7000i";
    public const string IMAGE_7000i = "images/x_7000i.png";
    public const string FEEDHUB_TYPE = "FeedHub";
    public const string DFP2_TYPE = "DFP2";
    public const string DFC_TYPE = "DFC";
    public const string FEEDHUB_IMAGE = "images/feed_hub.png";
    public const string DEFAULT_CASE_IMAGE = "images/camera-empty-state.svg";
}
