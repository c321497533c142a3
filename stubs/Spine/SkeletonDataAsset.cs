// Stand-in for spine-unity's SkeletonDataAsset (global): a blank skeleton data placeholder.
public class SkeletonDataAsset : UnityEngine.Object
{
}
