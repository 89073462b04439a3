/*
 * Declares an empty abstract class, usable only as a base type.
 */
namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation
    {
    }
}
