/*
 * Carries two integer asset identifiers together, one for a player and one for a screen.
 */
namespace HmsModule
{
    public class AssetDataContainer
    {
        public int PlayerAssetId;
        public int ScreenAssetId;
    }
}
