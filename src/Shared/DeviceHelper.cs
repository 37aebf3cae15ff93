/*
 * Maps a modem type string to an image path under images/. Exact post-activation codes are matched
 * first. Substring checks then run in a fixed order, so each longer name must stay ahead of the
 * shorter name it contains. Anything unmatched gets the empty-state camera SVG.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public static class DeviceHelper
{
    public static string GetModemImage(string modemType)
    {
        // post activation images
        switch (modemType)
        {
            case "MV1":
                return "images/mv1.png";
            case "MV2":
            // Also catches any value containing MV2 or MA2, e.g. "XMA2-1" gets the mv2 image.
            case var _ when modemType.Contains("MV2") || modemType.Contains("MA2"):
                return "images/mv2.png";
            case "DELTA-VZW":
                return "images/delta_green.png";
        }

        // pre activation images based on check in
        if (modemType.Contains("DELTA_BASE"))
            return "images/delta_base.png";
        // Placed after DELTA_BASE because that name also contains DELTA. The same ordering applies
        // to EDGE_2_PRO before EDGE, and 6000i before 6000.
        if (modemType.Contains("DELTA"))
            return "images/delta.png";
        if (modemType.Contains("EDGE_2_PRO"))
            return "images/edge_2_pro.png";
        if (modemType.Contains("EDGE-2"))
            return "images/edge_2.png";
        if (modemType.Contains("EDGE_PRO"))
            return "images/edge_pro.png";
        if (modemType.Contains("EDGE"))
            return "images/edge_new.png";
        if (modemType.Contains("EXO"))
            return "images/exo.png";
        if (modemType.Contains("6000i"))
            return "images/x_6000_gray.png";
        if (modemType.Contains("6000"))
            return "images/x_6000.png";
        if (modemType.Contains("7000i"))
            return "images/x_7000i.png";
        if (modemType.Contains("FeedHub") || modemType.Contains("DFP2") || modemType.Contains("DFC"))
            return "images/feed_hub.png";

        // default
        return "images/camera-empty-state.svg";
    }
}
