/*
 * A game-services friend, stored in GSObject.serviceFriends by id.
 */
using UnityEngine;

public class ServiceFriend
{
    public string playerId;
    public string username;
    public string displayName;
    public Texture2D photo;
}
