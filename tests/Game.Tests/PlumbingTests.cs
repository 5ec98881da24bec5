using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Parse;
using UnityEngine;
using Xunit;

// MyTask's rules (first result wins, cancel runs continuations, late ContinueWith, Retry) through the game's
// callers where they can be reached, DataObject's row fields, and DataAccess over FileHelper.
public class PlumbingTests
{
    [Fact]
    public void AFacebookLogInGetsTheFriendsThroughAPictureOutage() => Sandbox.Run(typeof(PlumbingTests), nameof(AFacebookLogInGetsTheFriendsThroughAPictureOutageBody));

    // 22 friends: FacebookHelper downloads 20 pictures at once and chains the rest with GetContinuation; a failed
    // download is retried a second later (Retry moves the continuation to the new task). Two friends play the game:
    // their UserInfo rows come back as DataObjects whose objectId and updatedAt become the infos' ObjectId and UpdatedAt.
    static void AFacebookLogInGetsTheFriendsThroughAPictureOutageBody()
    {
        var settings = FacebookSettings.Current;
        settings.Friends = Enumerable.Range(10, 22).Select(i => new FacebookFriend { Id = "1000000000000" + i, Name = "Friend " + i }).ToList();
        var rows = settings.Friends.Take(2).Select(f =>
        {
            var row = new ParseObject("UserInfo");
            row["FacebookID"] = f.Id;
            row["UserFullName"] = f.Name;
            row.SaveAsync().Wait();
            return row;
        }).ToList();
        string pictureHost = WWW.HostMap["graph.facebook.com"];
        WWW.HostMap.Remove("graph.facebook.com");

        Play.Start();
        Play.Wait(20);
        Play.Tap("EnterGameBtn");
        Play.Wait(5);
        Play.Tap("mConnectWithFacebook/LoginFacebookBtn");
        Play.Wait(3);
        Assert.Equal(22, FacebookUserProfile.FriendList.Count);
        Assert.All(FacebookUserProfile.FriendList, f => Assert.Null(f.Picture));

        WWW.HostMap["graph.facebook.com"] = pictureHost;
        Play.Wait(3);
        Assert.All(FacebookUserProfile.FriendList, f => Assert.NotNull(f.Picture));

        var infos = User.FriendUserInfoList;
        Assert.Equal(rows.Select(r => r.ObjectId).OrderBy(id => id), infos.Select(i => i.ObjectId).OrderBy(id => id));
        Assert.All(infos, i => Assert.Equal(rows.Single(r => r.ObjectId == i.ObjectId).UpdatedAt.Value, i.UpdatedAt));
    }

    [Fact]
    public void TheNextStartReadsTheSavedAccount()
    {
        string folder = Sandbox.NewDataFolder();
        Sandbox.Run(typeof(PlumbingTests), nameof(SpinOnceBody), folder);
        Sandbox.Run(typeof(PlumbingTests), nameof(NextStartBody), folder);
    }

    static void SpinOnceBody()
    {
        Play.ToEpisode1();
        Play.Tap("mySpinBtn");
        Play.Wait(5);
        Play.Tap("OKButton");
        Play.Wait(15);
    }

    static void NextStartBody()
    {
        string file = System.IO.Directory.GetFiles(Application.persistentDataPath, "*_LocalUserAccount.dat").Single();
        var saved = LitJson.JsonMapper.ToObject<UserAccount>(System.IO.File.ReadAllText(file));
        Play.Start();
        Play.Wait(1);
        Assert.Equal(30, Play.Account.totalspinedcredits);
        Assert.Equal(saved.totalcurrentcredits, Play.Account.totalcurrentcredits);
        Assert.True(Play.Account.HasShownLockReelDemo);
    }

    [Fact]
    public void TaskCompletionRules() => Sandbox.Run(typeof(PlumbingTests), nameof(TaskCompletionRulesBody));

    // The rules the callers count on where no caller shows them here: a second result or a cancel after the first
    // is ignored (FacebookHelper cancels a log-in, then sets its result); continuations run in the order added; one
    // added to a finished task runs on the next update, after its caller; a cancel runs the continuations.
    static void TaskCompletionRulesBody()
    {
        Play.Start();
        Play.Wait(1);
        var runs = new List<string>();
        Player.Execute(() =>
        {
            var done = new MyTaskCompletionSource<int>();
            done.Task.ContinueWith(t => runs.Add("a" + t.Result)).ContinueWith(t => runs.Add("b" + t.Result));
            done.SetResult(1);
            done.SetResult(2);
            done.SetCanceled();
            done.Task.ContinueWith(t => runs.Add("late" + t.Result));

            var canceled = new MyTaskCompletionSource<bool>();
            canceled.Task.ContinueWith(t => runs.Add("canceled " + t.IsCanceled + " " + t.IsCompleted));
            canceled.SetCanceled();
            canceled.SetResult(true);
        });
        Assert.Equal(new[] { "a1", "b1", "canceled True False" }, runs);
        Play.Wait(0.1f);
        Assert.Equal(new[] { "a1", "b1", "canceled True False", "late1" }, runs);
    }

    [Fact]
    public void RetryAndTimeout() => Sandbox.Run(typeof(PlumbingTests), nameof(RetryAndTimeoutBody));

    static void RetryAndTimeoutBody()
    {
        Play.Start();
        Play.Wait(1);

        // LocalUserAccount's timeout: SetTimeout(); SetResult(false), then the real save answers late.
        var saves = new List<string>();
        Player.Execute(() =>
        {
            var save = new MyTaskCompletionSource<bool>();
            save.Task.ContinueWith(t => saves.Add(t.Result + " " + t.IsTimeout));
            save.Task.SetTimeout();
            save.SetResult(false);
            save.SetResult(true);
        });
        Assert.Equal(new[] { "False True" }, saves);

        // ParseHelper's FailTaskWhenTimeout(30): still open at 30 s, the task ends timed out with the default result.
        MyTaskCompletionSource<bool> open = null, answered = null;
        Player.Execute(() =>
        {
            open = new MyTaskCompletionSource<bool>();
            open.Task.FailTaskWhenTimeout(30);
            answered = new MyTaskCompletionSource<bool>();
            answered.Task.FailTaskWhenTimeout(30);
            answered.SetResult(true);
        });
        Play.Wait(29);
        Assert.False(open.Task.IsCompleted);
        Play.Wait(2);
        Assert.True(open.Task.IsCompleted && open.Task.IsTimeout && !open.Task.Result);
        Assert.True(answered.Task.Result && !answered.Task.IsTimeout);

        // ParseHelper's retry until success: each failed attempt gets a new task in the next frame, which carries
        // the continuation on, and is handed to onRetryTaskGot.
        int attempts = 0;
        var results = new List<bool>();
        var retryTasks = new List<MyTask<bool>>();
        Func<MyTask<bool>> attempt = () =>
        {
            attempts++;
            var source = new MyTaskCompletionSource<bool>();
            source.SetResult(attempts == 3);
            return source.Task;
        };
        Player.Execute(() => attempt().ContinueWith(t =>
        {
            results.Add(t.Result);
            if (!t.Result)
            {
                t.Retry(attempt, retryTasks.Add);
            }
        }));
        Assert.Equal(1, attempts);
        Play.Wait(1);
        Assert.Equal(new[] { false, false, true }, results);
        Assert.Equal(2, retryTasks.Count);
        Assert.True(retryTasks[1].Result);
    }

    [Fact]
    public void AnEventWhoseLastListenerLeftBeforeItsFrame() => Sandbox.Run(typeof(PlumbingTests), nameof(AnEventWhoseLastListenerLeftBeforeItsFrameBody));

    // NetworkingHelper queues the event for the next frame; a listener gone by then is not called, and the other
    // actions queued for that frame still run.
    static void AnEventWhoseLastListenerLeftBeforeItsFrameBody()
    {
        Play.Start();
        Play.Wait(1);
        bool called = false, ranAfter = false;
        NetworkingHelper.OnNetworkingEventDelegate listener = e => called = true;
        Player.Execute(() =>
        {
            NetworkingHelper.OnNetworkingEvent += listener;
            NetworkingHelper.InvokeNetworkingEvent(NetworkingEvent.User_Logout);
            NetworkingHelper.OnNetworkingEvent -= listener;
            ExecuteTimer.ExecuteInMainThread(() => ranAfter = true);
        });
        Play.Wait(1);
        Assert.True(ranAfter);
        Assert.False(called);
    }
}
