//列表的类型
public enum AssetLoadEnum
{
    /// <summary>
    /// Start parses these names from its first argument, so renaming one breaks it.
    /// </summary>
    VR,
    History,
    PanoramicImage,
    PanoramicVideo,
    HomePage,
    MyCollection,
    MyAttention,
    AllWiki,
    ByWiki,
    My,
    Default
}
