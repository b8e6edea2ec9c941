using System;
using System.Collections;
using System.Text;
using UnityEngine;
using Tricks;

/// <summary>
/// Sends a promo code to the redemption service. Reports the request's start, then either the
/// error (an unknown code is refused by the service) or the reward the code unlocks: a trick of the
/// catalogue, named by its id, which is gifted to the robot before the success is reported.
/// </summary>
public class CodeRedemptionManager : MonoBehaviour
{
    private const string kUrl = "https://api.example/api/v1/codes/redeem";
    private const string kJsonReward = "reward";

    public class Reward
    {
        public Reward( string name )
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public event Action OnRequestStarted;
    public event Action<string> OnRequestFailed;
    public event Action<Reward> OnRequestSucceeded;

    public void RedeemCode( string code )
    {
        StartCoroutine( Redeem( code ) );
    }

    private IEnumerator Redeem( string code )
    {
        if( OnRequestStarted != null )
        {
            OnRequestStarted();
        }

        var www = new WWW( kUrl, Encoding.UTF8.GetBytes( "code=" + WWW.EscapeURL( code ) ) );
        yield return www;

        string name = null;
        if( www.error == null )
        {
            var json = JSON.ParseJSON( www.text );
            name = json == null ? null : json[ kJsonReward ] as string;
        }

        if( name == null )
        {
            DebugLogManager.LogWarning( "Code redemption failed: " + ( www.error ?? www.text ), DebugLogManager.Category.Generic );
            if( OnRequestFailed != null )
            {
                OnRequestFailed( www.error ?? www.text );
            }
            yield break;
        }

        SpheroApp app = SpheroApp.Instance;
        Trick trick = app == null || app.TrickManager == null ? null : app.TrickManager.GetTrickById( name );
        if( trick != null )
        {
            trick.Gift();
        }

        if( OnRequestSucceeded != null )
        {
            OnRequestSucceeded( new Reward( name ) );
        }
    }
}
