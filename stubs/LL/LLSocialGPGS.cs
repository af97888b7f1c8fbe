// Stand-in for the plug-in layer's sign-in service: a signed-in player; every permission asked for is
// granted (the player has the profile permission from the start).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class LLSocialGPGS
{
    class LocalUser : ILocalUser
    {
        public bool authenticated => true;
    }

    public static readonly LLSocialGPGS Instance = new LLSocialGPGS();

    readonly HashSet<LLGooglePermission> granted = new HashSet<LLGooglePermission> { LLGooglePermission.Profile };

    public ILocalUser localUser { get; } = new LocalUser();

    public bool HasPermission(LLGooglePermission permission) => granted.Contains(permission);

    public void RequestPermission(LLGooglePermission permission, Action<bool> callback)
    {
        granted.Add(permission);
        callback(true);
    }
}
