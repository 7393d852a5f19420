/*
 * Forwards game events received through NotificationSystem to Unity Analytics as custom events.
 * Each HandleEvent overload handles one event type and builds a name-value dictionary from that
 * event's fields. A single instance stays alive across scene loads: a duplicate found in Awake
 * destroys itself before it subscribes, so no instance reports an event twice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Bloop;

public class TrackingAnalytics : MonoBehaviour
{
    void Awake()
    {
        // FindObjectsOfType also counts this instance, so more than one means another copy already
        // exists; returning here stops the duplicate from subscribing.
        if ( FindObjectsOfType<TrackingAnalytics>().Length > 1 ) { Destroy( gameObject ); return; }
        DontDestroyOnLoad( gameObject );
        NotificationSystem.Subscribe( this );
    }
    public void HandleEvent( StartGameEvent p_event )
    {
        // Start events that have m_delay set are not reported.
        if ( p_event.m_delay == false )
        {
            // Joins the mission index and difficulty: for example, index 3 gives "Mission 3 "
            // followed by the difficulty's text.
            string missionString = "Mission " + Bloop.Game.User.MissionCurrent.Data.m_index + " " + Bloop.Game.User.MissionCurrent.m_difficulty;
            int tryString = Bloop.Game.User.MissionCurrent.m_gameCount;
            // A game count of 0 is sent as 1; any other value, such as 4, is sent unchanged.
            Analytics.CustomEvent( "GameStart", new Dictionary<string, object>
            {
                    { "MissionName", missionString },
                    { "MissionGameCount", tryString == 0 ? 1 : tryString }
            } );
        }
    }
    public void HandleEvent( GameOverEvent p_event )
    {
        Analytics.CustomEvent( "GameOver", new Dictionary<string, object>
        {
                { "Timer", p_event.m_timer },
                { "Currency", p_event.m_currencyCount },
                { "Score", p_event.m_score }
        } );
    }
    public void HandleEvent( MissionSuccessEvent p_event )
    {
        // Uses the same label format as the start event, but takes the mission from the event
        // instead of the user's current mission.
        string missionString = "Mission " + p_event.m_mission.Data.m_index + " " + p_event.m_mission.m_difficulty;
        Analytics.CustomEvent( "MissionSuccess", new Dictionary<string, object>
        {
                { "MissionGameCount", p_event.m_mission.m_gameCount },
                { "MissionName", missionString }
        } );
    }
    public void HandleEvent( MinigameStartEvent p_event )
    {
        Analytics.CustomEvent( "MinigameStart", new Dictionary<string, object>
        {
                { "Difficulty", p_event.m_difficulty }
        } );
    }
    public void HandleEvent( MinigameRetryEvent p_event )
    {
        Analytics.CustomEvent( "MinigameRetry", new Dictionary<string, object>
        {
                { "Type", p_event.m_type },
                { "Difficulty", p_event.m_difficulty }
        } );
    }
    public void HandleEvent( MinigameSuccessEvent p_event )
    {
        Analytics.CustomEvent( "MinigameSuccess", new Dictionary<string, object>
        {
                { "Difficulty", p_event.m_difficulty }
        } );
    }
    public void HandleEvent( NewSkinEvent p_event )
    {
        // The skin id gets a prefix, so id 7 becomes "Skin7", and the type is sent as its string
        // form.
        Analytics.CustomEvent( "NewSkin", new Dictionary<string, object>
        {
                { "Skin", "Skin" + p_event.m_id.ToString() },
                { "Type", p_event.m_type.ToString() }
        } );
    }
    public void HandleEvent( DisplayAdEvent p_event )
    {
        // The ad type is sent as text through ToString, and the currency value is passed through
        // unchanged.
        Analytics.CustomEvent( "DisplayAd", new Dictionary<string, object>
        {
                { "Currency", p_event.m_currency },
                { "AdType", p_event.m_type.ToString() }
        } );
    }
    public void HandleEvent( WatchAdEvent p_event )
    {
        Analytics.CustomEvent( "WatchAd", new Dictionary<string, object>
        {
                { "Currency", p_event.m_currency },
                { "AdType", p_event.m_type.ToString() }
        } );
    }
    public void HandleEvent( VideoAdSkippableCompleteEvent p_event )
    {
        // The completion flag is sent as 1 or 0 instead of a boolean.
        Analytics.CustomEvent( "ForcedAd", new Dictionary<string, object>
        {
                { "Complete", p_event.m_complete ? 1 : 0 }
        } );
    }
    public void HandleEvent( ShareScoreEvent p_event )
    {
        // Share events carry no parameters, so only the event name is recorded.
        Analytics.CustomEvent( "ShareScore", new Dictionary<string, object>
        {
        } );
    }
    public void HandleEvent( ShareSkinEvent p_event )
    {
        Analytics.CustomEvent( "ShareSkin", new Dictionary<string, object>
        {
        } );
    }
    public void HandleEvent( BuyProductEvent p_event )
    {
        Analytics.CustomEvent( "BuyProduct", new Dictionary<string, object>
        {
                { "Source", p_event.m_source }
        } );
    }
    public void HandleEvent( PurchaseEvent p_event )
    {
    }
}
