using System;

// Saved as JSON, so only public fields of simple types.
[Serializable]
public class ServiceUserProfile
{
    public string playerId;
    public string username;
    public string displayName;
    public string email;
    public SocialMediaName media;
    public string[] friendIds;
}
