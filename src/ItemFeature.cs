/*
 * An entry of AvatarCustomization's feature list.
 */
[System.Serializable]
public class ItemFeature
{
}
