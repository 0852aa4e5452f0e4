namespace HRKit.Tools.Build {

    public class HRAssetbundleConst {
        public const string BUILD_TOOL_VERSION = "1.2.2";

        public const string LOAD_TOOL_VERSION = "1.2.2";

        /// <summary>
        /// 每个包的数据资源后缀.
        /// </summary>
        public const string RESOURCE_EXTENSION = ".hrfile";

        /// <summary>
        /// 这是一个辅助工具.
        /// 为了让程序员通过名称快速找到相应的bundle，这里存取原始资源信息.
        /// </summary>
        /// <seealso cref="HRAssetbundlePackageInfo"/>
        public const string SOURCE_ASSETBUNDLE_INFO = "SourceAssetbundleInfo.json";

        /// <summary>
        /// 打包好的数据包的格式.
        /// </summary>
        public const string PACKAGE_EXTENSION = ".hrpackage";

        /// <summary>
        /// perpheral type信息描述文件
        /// </summary>
        public const string ASSETBUNDLE_TYPE_NAME = "AssetbundleType.json";
    }
} // HRKit.Tools.Build
