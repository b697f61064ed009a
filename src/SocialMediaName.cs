/// <summary>
/// The single media kind a ServiceUserProfile can record.
/// </summary>
public enum SocialMediaName
{
    GameServices
}
