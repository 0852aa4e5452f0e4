/*
 * Records a package's main asset name and the names of its scene, prefab and resource asset
 * bundles, with a readable dump for logging.
 */
namespace HRKit.Tools.Build {

    public class HRAssetbundlePackageInfo {
        /// <summary>
        /// 主操作场景
        /// </summary>
        public string mainAssetName;

        /// <summary>
        /// 场景assetbundle名
        /// </summary>
        public string sceneAssetbundleName;

        /// <summary>
        /// 预制体assetbundle名
        /// </summary>
        public string prefabAssetbundleName;

        /// <summary>
        /// 资源assetbundle名
        /// </summary>
        public string resourceAssetbundleName;

        /// <summary>
        /// Every field starts empty rather than null, so ToString and string consumers see null
        /// only if a caller assigns it.
        /// </summary>
        public HRAssetbundlePackageInfo() {
            mainAssetName = "";
            sceneAssetbundleName = "";
            prefabAssetbundleName = "";
            resourceAssetbundleName = "";
        }

        public override string ToString() {
            return "mainAssetName: " + mainAssetName + "\nsceneAssetbundleName: " +
                   sceneAssetbundleName + "\nprefabAssetbundleName: " + prefabAssetbundleName + "\nresourceAssetbundleName: " + resourceAssetbundleName;
        }
    }
} // HRKit.Tools.Build
