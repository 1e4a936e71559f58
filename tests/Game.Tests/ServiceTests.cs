// The Menu on the service stand-ins (purchases, ads, sign-in, share and invite), then
// RewardingVideo's three results and LoginAsGuest's rule.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static MenuTests;

public class ServiceTests
{
    /// <summary>What the scripts log (to standard error) while act runs.</summary>
    public static string Logged(Action act)
    {
        // Console.Error is swapped for a StringWriter only while act runs. The finally restores it
        // even when act throws, so later output goes back to standard error.
        var error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { act(); }
        finally { Console.SetError(error); }
        return log.ToString();
    }

    static Texture Picture(string name) => Play.Find(name).GetComponent<RawImage>().texture;

    [Fact]
    public void PurchasesAnswerUnpaidAndOnlyProcessPurchaseCredits()
    {
        Menu(Done, "started int 1", "gold int 200");
        Tap("ShopBtn");
        string log = Logged(() => { foreach (var pack in new[] { "Gold1000", "Gold50000", "StarterKit", "NoAds" }) Tap(pack); });
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '1000gold'", log);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'starterkit'", log);
        Assert.Equal(200, Player.gold);
        Assert.False(Player.IsTankOwned(2));
        var store = Play.Find("Gold1000").GetComponent<Purchiser>();
        // ProcessPurchase is called directly with a consumable product of the given id, bypassing
        // the failing store. "consumable" adds 1000 (200 to 1200). "consumable0" adds 1000 more
        // (2200), owns tank 2, fills the weapon slots and sets the "noads" pref to 1.
        PurchaseProcessingResult Buy(string id) =>
            store.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, id, ProductType.Consumable))));
        Assert.Equal(PurchaseProcessingResult.Complete, Buy("consumable"));
        Assert.Equal(1200, Player.gold);
        Buy("consumable0"); // the starter kit
        Assert.Equal(2200, Player.gold);
        Assert.True(Player.IsTankOwned(2));
        Assert.Equal(new[] { 0, 5, 6, 6, 5 }, Player.weaponsOwned); // with the first day's bonus
        Assert.Equal(1, PlayerPrefs.GetInt("noads"));
    }

    [Fact]
    public void RewardedVideoPaysItsPrizeAndCollectingShowsAnInterstitial()
    {
        Menu(Done, "started int 1", "gold int 200");
        Tap("VideoBtn");
        Assert.True(On("VideoReward"));
        Assert.Equal("¢15", Text("VideoPrize"));
        // Collecting the shown ¢15 takes gold from 200 to 215 and closes the panel. GoldPerHour
        // then adds 25 (215 to 240) and logs an interstitial.
        Tap("VideoCollect");
        Assert.Equal(215, Player.gold);
        Assert.False(On("VideoReward"));
        Assert.Contains("Interstitial ad shown", Logged(() => Tap("GoldPerHour")));
        Assert.Equal(240, Player.gold);
    }

    [Theory]
    [InlineData("FacebookLogin")]
    [InlineData("GoogleLogin")]
    public void SignInShowsThisUserAndLogoutBringsTheButtonsBack(string button)
    {
        Menu(Done);
        // The guest's avatar must come from Login's rndAvatars, and the sign-in buttons stay up
        // until a platform login replaces them with the user's name and a 128-pixel picture.
        Tap("GuestLogin");
        Assert.Contains(Login.avatar, Play.Find("Login").GetComponent<Login>().rndAvatars);
        Assert.True(On("FacebookLogin") && On("GoogleLogin"));
        Assert.False(On("Avatar"));
        Tap(button);
        if (button == "FacebookLogin") Restart(); // Facebook's login holds over a restart
        Assert.Equal(Environment.UserName, Text("UserName"));
        Assert.Equal(128, Picture("AvatarPicture").width);
        Assert.False(On("FacebookLogin") || On("GoogleLogin"));
        Tap("Logout");
        if (button == "FacebookLogin") Restart(); // and so does the logout
        Assert.True(On("FacebookLogin") && On("GoogleLogin"));
        Assert.False(On("Avatar"));
    }

    [Theory]
    [InlineData("MpFacebookLogin", "Facebook")]
    [InlineData("MpGoogleLogin", "Google")]
    public void OnlineSignInShowsThisUser(string button, string platform)
    {
        Menu(Done);
        Tap("MultiplayerBtn");
        // The guest avatar comes from LoginMaster's rndAvatars this time. A platform sign-in hides
        // MpLogin and records the platform under "LoggedPlatform".
        Tap("MpGuestLogin");
        Assert.Contains(Login.avatar, Play.Find("Login").GetComponent<LoginMaster>().rndAvatars);
        Assert.True(On("MpLogin"));
        Assert.False(On("AvatarMp"));
        Tap(button);
        Assert.Equal(Environment.UserName, Text("AvatarMpName"));
        Assert.Equal(128, Picture("AvatarMp").width);
        Assert.False(On("MpLogin"));
        Assert.Equal(platform, PlayerPrefs.GetString("LoggedPlatform"));
        Tap("OnlineBack");
        Tap("GuestLogin"); // signs out of both
        if (platform != "Google") return;
        Menu(Done, "LoggedPlatform string Google"); // LoginMaster signs in again at the start
        Tap("MultiplayerBtn");
        Assert.Equal(Environment.UserName, Text("AvatarMpName"));
        Assert.False(On("MpLogin"));
    }

    [Fact]
    public void ShareAndInviteGiveTheirPrizes()
    {
        Menu(Done, "started int 1", "gold int 200");
        Tap("ShareBtn"); // not signed in: Facebook first, without the tutorial
        Assert.True(Facebook.Unity.FB.IsLoggedIn);
        Assert.Equal("Menu", Engine.sceneName);
        Assert.False(On("ShareReward"));
        Tap("ShareBtn");
        Assert.Equal("¢15", Text("SharePrize"));
        Assert.False(On("ShareBtn"));
        Tap("ShareCollect");
        Assert.Equal(215, Player.gold);
        Tap("InviteBtn");
        Assert.Equal("¢50", Text("InvitePrize"));
        Tap("InviteCollect");
        Assert.Equal(265, Player.gold);
        Assert.False(On("InviteReward"));
    }

    [Theory]
    [InlineData(ShowResult.Finished, "VideoReward", 15)]
    [InlineData(ShowResult.Skipped, null, 50)]
    [InlineData(ShowResult.Failed, "NoVideo", 50)]
    public void RewardedVideoResults(ShowResult result, string panel, int prize)
    {
        Menu(Done);
        DrawPrize.prize = 50; // as an invite leaves it
        // HandleShowResult is sent by name. Finished opens VideoReward and sets the prize to 15.
        // Skipped opens nothing and Failed opens NoVideo, and both leave the prize at 50.
        Engine.Send(Play.Find("VideoBtn").GetComponent<RewardingVideo>(), "HandleShowResult", result);
        Assert.Equal(panel == "VideoReward", On("VideoReward"));
        Assert.Equal(panel == "NoVideo", On("NoVideo"));
        Assert.Equal(prize, DrawPrize.prize);
    }

    [Theory]
    [InlineData(0, 0, true)]
    [InlineData(1, 0, false)]
    [InlineData(0, 1, false)]
    [InlineData(1, 1, false)]
    public void LoginButtonsShowOnlyWhenSignedInToNeither(int google, int facebook, bool buttons)
    {
        // The two sign-in flags are set as prefs before the Menu loads. Only the case where both
        // are 0 shows the two login buttons.
        Menu(Done, "LogedinGoogle int " + google, "LogedinFacebook int " + facebook);
        Assert.Equal(buttons, On("FacebookLogin"));
        Assert.Equal(buttons, On("GoogleLogin"));
    }
}
