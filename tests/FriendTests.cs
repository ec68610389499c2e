/*
 * Drives the friends screen against the server's store and the chat service. The constructor
 * stores the user and two friends locally, boots through LaunchScene to the home screen and opens
 * the friend list. It keeps the list's root object, the friend card box and its card. Most tests
 * set friendData on a box, tap a button and then check the local database through EkInitManager,
 * the server rows and the channels the client has joined. Extra ChatClient objects join a channel
 * under another randomid to send packets and collect what arrives there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EKMasterServer;
using ElroLin;
using EvroRo;
using StubServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The friends screen against the server stand-in and the chat stand-in; the user is id 1.</summary>
public class FriendTests
{
    /// <summary>
    /// The friend list's object; the boxes the tests use are components on it.
    /// </summary>
    readonly GameObject root;
    readonly EkFriendDetailBox detail;
    readonly EkFriendItem card;

    public FriendTests()
    {
        Harness.Boot();
        Harness.StartServer();
        Server.Store = new Store();
        Register.SetString("userid", "1");
        Register.SetString("randomid", "10me");
        // The user (local id 1) and two friends, Ann (2) and Bob (3), each on a channel of its own (21, 22).
        foreach (string name in new[] { "me", "Ann", "Bob" })
        {
            ek_users user = new ek_users();
            user.Randomid = "10" + name;
            user.Username = name;
            EkInitManager.Instance.inseartData_ek_users(user);
            // The channel is 19 plus the local id. The user itself, id 1, gets no friend row.
            if (user.Id > 1) StoreFriend(user.Id, name, 19 + user.Id);
        }
        ek_user_activity activity = new ek_user_activity();
        activity.Userid = 1;
        EkInitManager.Instance.inseartData_ek_user_activity(activity);
        // Boots as the app does and gives the home screen 0.2 to settle before the friend list is
        // opened.
        ElroLin.SceneManager.Instance.ShowScene("LaunchScene", null, null);
        Assert.True(Harness.Wait(() => Harness.Find<EkHomeSceneController>() != null));
        Player.Run(0.2f);
        EkHomeSceneController.Instance.showFriendList();
        Assert.True(Harness.Wait(() => Harness.Find<EkFriendListDataSourceMgr>() != null && Harness.Dialogs().Length == 0));
        Player.Frame();
        root = EkFriendListDataSourceMgr.Get.gameObject;
        detail = root.GetComponent<EkFriendDetailBox>();
        card = detail.contentDetailBox.GetComponent<EkFriendItem>();
    }

    static T F<T>(object owner, string field)
    {
        // Reads a field of any access by name. A wrong name makes GetField return null, and the
        // call then throws.
        return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    /// <summary>The user's friend and its chat's channel, stored as the app keeps its friends.</summary>
    static ItemData StoreFriend(int friendid, string name, int channelid, string mark = "")
    {
        ek_user_friends friend = new ek_user_friends();
        friend.Userid = 1;
        friend.Friendid = friendid;
        friend.Fname = name;
        friend.Fmark = mark;
        friend.Channelid = channelid;
        // The friend row goes straight through UserQuery while the channel goes through the
        // manager's insert; both end up in the local database.
        EkInitManager.Instance.UserQuery.INSERT(friend);
        ek_user_channels channel = new ek_user_channels();
        channel.Userid = 1;
        channel.Channelid = channelid;
        EkInitManager.Instance.inseartData_ek_user_channels(channel);
        ItemData data = new ItemData();
        data.mFriend = friend;
        data.mData = channel;
        data.mRole = new ek_role_level();
        return data;
    }

    /// <summary>Friend Tom (user 4) on the given channel.</summary>
    static ItemData Friend(int channelid, string mark = "")
    {
        ek_users user = new ek_users();
        // Tom is not stored as a local user; only his friend row and channel are, and the user
        // object rides on the ItemData.
        user.Id = 4;
        user.Username = "Tom";
        ItemData data = StoreFriend(4, "Tom", channelid, mark);
        data.mUser = user;
        return data;
    }

    static List<string> MyChannels()
    {
        List<string> mine = null;
        // The result is read right after the call, so this relies on the callback running before
        // GetMyChannels returns. The error argument is ignored.
        Msf.Client.Chat.GetMyChannels((channels, error) => mine = channels);
        return mine;
    }

    static string Toast()
    {
        // Waits up to 5 for exactly one popup whose message is not the waiting text. Tests that
        // show two toasts let the first close before calling this again.
        Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 1 && Harness.Text(Harness.Dialogs()[0], "messageText") != "请稍等...", 5));
        return Harness.Text(Harness.Dialogs()[0], "messageText");
    }

    EkFriendMessageBox OpenChat(ItemData data)
    {
        detail.friendData = data;
        // The card's send button opens the chat with detail.friendData.
        card.sendButton.onClick.Invoke();
        EkFriendMessageBox box = root.GetComponent<EkFriendMessageBox>();
        // Ready once the box has a channel and no popup is left. Tests that open a second chat set
        // UserChannel to null before reopening.
        Assert.True(Harness.Wait(() => box.UserChannel != null && Harness.Dialogs().Length == 0));
        return box;
    }

    static List<ChatMsg> Shown()
    {
        LoopListView2 view = EkFriendListDataSourceMgr.Get.GetComponent<EkFriendMessageScrollView>().mLoopListView;
        // The chat messages behind the list's shown items, in display order.
        return Enumerable.Range(0, view.ShownItemCount).Select(i => (ChatMsg)view.GetShownItemByIndex(i).UserObjectData).ToList();
    }

    [Fact]
    public void AFriendsAndAGroupMembersCardsShowTheProfileAndTheirActions()
    {
        detail.friendData = Friend(5, "Bob");
        detail.resetBox(1);
        detail.showFriendDetailBox();
        // A friend's card shows the name with the remark in brackets, shows block and message, and
        // hides add.
        Assert.Equal("Tom(Bob)", card.usernameText.text);
        Assert.True(card.black.activeSelf && card.sendMessage.activeSelf);
        Assert.False(card.addFriend.activeSelf);

        EkFriendGroupUserDetailBox member = root.GetComponent<EkFriendGroupUserDetailBox>();
        member.friendData = Friend(6);
        // Without a friend row the card is a stranger's.
        member.friendData.mFriend = null;
        member.resetBox(2);
        EkFriendItem memberCard = member.contentDetailBox.GetComponent<EkFriendItem>();
        Assert.Equal("Tom", memberCard.usernameText.text);
        // A stranger's card offers add and hides block.
        Assert.True(memberCard.addFriend.activeSelf);
        Assert.False(memberCard.black.activeSelf);
        // A one-second wait lets delayed work run before the error log is checked.
        Harness.Wait(() => false, 1);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void BlockingAFriendLeavesItsChannelAndUnblockingJoinsItAgain()
    {
        ItemData data = Friend(7);
        ek_user_channels channel = (ek_user_channels)data.mData;
        // Joined first, so blocking has a channel to leave.
        EkInitManager.Instance.joinNewChannel(channel);
        detail.friendData = data;
        detail.resetBox(1);
        // Blocking sets Enable to 1 in the ItemData, the local table and the server, and leaves
        // the channel.
        card.blackSlider.value = 1;
        Assert.True(Harness.Wait(() => channel.Enable == 1 && Harness.Dialogs().Length == 0));
        Assert.Equal(1, EkInitManager.Instance.UserQuery.SELECT<ek_user_channels>("channelid", 7)[0].Enable);
        Assert.Equal(1, Store.I(Server.Store.Find("ek_user_channels", "userid", 1, "channelid", 7), "enable"));
        Assert.DoesNotContain("7", MyChannels());
        ChatClient tom = new ChatClient("10tom");
        // Tom joins channel 7 to see whatever the user's client sends there.
        tom.SetDefaultChannel("7", null);
        List<string> got = new List<string>();
        tom.MessageReceived += p => got.Add(p.Message);
        // Opens and then clears another friend's chat, so the next open is a fresh one for Tom.
        OpenChat(EkFriendListDataSourceMgr.Get.mItemDataList[1]).UserChannel = null;
        EkFriendMessageBox box = OpenChat(data);
        // Opening the blocked friend's chat does not join the channel again.
        Assert.DoesNotContain("7", MyChannels());
        box.InputField.text = "to nobody";
        // The user's text is listed locally but not delivered.
        box.OnSendClick();
        // Tom's message arrives while the channel is blocked and must not be listed.
        tom.SendToDefaultChannel(new ChatMessagePacket { Type = 4, MessageType = 10, Head = "7|c|4|Tom|0|1|0||", Message = "blocked" }, null);
        card.blackSlider.value = 0;
        // Unblocking sets Enable back to 0 and joins the channel again.
        Assert.True(Harness.Wait(() => channel.Enable == 0));
        Assert.Contains("7", MyChannels());
        // Sent after the rejoin, so this one is listed.
        tom.SendToDefaultChannel(new ChatMessagePacket { Type = 4, MessageType = 10, Head = "7|c|4|Tom|0|1|0||", Message = "back" }, null);
        // Tom's client received nothing: not the user's text sent while blocked, and not his own
        // packets.
        Assert.Empty(got);
        Assert.Equal(new[] { "to nobody", "back" }, Shown().Select(m => m.mSrtMsg));
    }

    [Fact]
    public void AddSendsAFriendRequest()
    {
        detail.friendData = Friend(5);
        card.addButton.onClick.Invoke();
        Assert.Equal("已发送好友申请！", Toast());
        // The request row goes from user 1 to Tom, user 4.
        Assert.NotNull(Server.Store.Find("ek_user_add_message", "userid", 1, "friendid", 4));
    }

    [Fact]
    public void ARemarkIsSavedOnTheServerAndLocallyAndShown()
    {
        ItemData data = Friend(5);
        detail.friendData = data;
        card.markButton.onClick.Invoke();
        EkFriendMarkBox markBox = root.GetComponent<EkFriendMarkBox>();
        // The remark field is private and read by reflection.
        F<InputField>(markBox, "markInputField").text = "Bob";
        markBox.OnDoneButton();
        // The friend row on the ItemData takes the remark once the server has answered. The local
        // table, the server and the title then agree.
        Assert.True(Harness.Wait(() => ((ek_user_friends)data.mFriend).Fmark == "Bob"));
        Assert.Equal("Bob", EkInitManager.Instance.UserQuery.SELECT<ek_user_friends>("friendid", 4)[0].Fmark);
        Assert.Equal("Bob", Store.S(Server.Store.Find("ek_user_friends", "userid", 1, "friendid", 4), "fmark"));
        Assert.Equal("Tom(Bob)", F<Text>(markBox, "markText").text);
    }

    [Fact]
    public void AnEmptyRemarkOrGroupNameIsRefused()
    {
        EkFriendMarkBox markBox = root.GetComponent<EkFriendMarkBox>();
        markBox.friendData = Friend(5, "Bob");
        F<InputField>(markBox, "markInputField").text = string.Empty;
        markBox.OnDoneButton();
        Assert.Equal("内容不能为空！", Toast());
        // Waits up to 3 for the first toast to close, so Toast sees the second one alone.
        Harness.Wait(() => Harness.Dialogs().Length == 0, 3);

        EkFriendGroupItemDetail form = F<GameObject>(root.GetComponent<EkFriendGroupBox>(), "groupDetailBox").GetComponent<EkFriendGroupItemDetail>();
        form.regionText.text = "Beijing";
        form.infoText.text = "we read";
        // Region and introduction are filled but the name is empty.
        form.addButton.onClick.Invoke();
        Assert.Equal("群名称不能为空!", Toast());
        Harness.Wait(() => false, 0.5f);
        // Neither refused form reached the server: there is no group row and no friend row.
        Assert.Empty(Server.Store.Table("ek_system_channels"));
        Assert.Empty(Server.Store.Table("ek_user_friends"));
    }

    [Fact]
    public void OpeningAChatStoresTheHistoryOnceAndShowsIt()
    {
        foreach (string text in new[] { "hello", "how are you" })
            Server.Store.Add("ek_user_channel_message", new Dictionary<string, object> { ["channelid"] = 8, ["userid"] = 2,
                ["sender"] = "Tom", ["messagetype"] = 10, ["content"] = text });
        ItemData data = Friend(8);
        EkFriendMessageBox box = OpenChat(data);
        Assert.Equal("Tom", box.titleText.text);
        Assert.Equal(new[] { "hello", "how are you" }, Shown().Select(m => m.mSrtMsg));
        // The seeded history's sender is user 2.
        Assert.Equal(2, Shown()[0].mPersonId);
        box.UserChannel = null;
        OpenChat(data);
        // Opening the chat twice stored each message once, as local Systemids 1 and 2.
        Assert.Equal(new[] { 1, 2 }, EkInitManager.Instance.UserQuery.SELECT<ek_user_channel_message>("channelid", 8).Select(m => m.Systemid));
    }

    [Fact]
    public void TwoClientsOnAChannelSeeEachOthersTextsAsTheyAreSent()
    {
        ItemData data = Friend(9);
        EkInitManager.Instance.joinNewChannel((ek_user_channels)data.mData);
        ChatClient tom = new ChatClient("10tom");
        tom.SetDefaultChannel("9", null);
        List<ChatMessagePacket> got = new List<ChatMessagePacket>();
        tom.MessageReceived += got.Add;
        EkFriendMessageBox box = OpenChat(data);

        box.InputField.text = "hi Tom";
        box.OnSendClick();
        // Tom receives the user's text exactly once.
        Assert.Equal("hi Tom", got.Single().Message);
        tom.SendToDefaultChannel(new ChatMessagePacket { Type = 4, MessageType = 10, Head = "9|c|2|Tom|0|1|0||", Message = "hi" }, null);
        Assert.Equal(new[] { "hi Tom", "hi" }, Shown().Select(m => m.mSrtMsg));
        // The person ids expected for the two lines: 3 for the user's own text and 2 for Tom's.
        Assert.Equal(new[] { 3, 2 }, Shown().Select(m => m.mPersonId));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AMessageForAnotherChannelOrFromOneselfIsNotListedAgain()
    {
        ItemData data = Friend(10);
        EkInitManager.Instance.joinNewChannel((ek_user_channels)data.mData);
        // A second client using the user's own randomid.
        ChatClient phone = new ChatClient("10me");
        phone.SetDefaultChannel("10", null);
        EkFriendMessageBox box = OpenChat(data);
        box.InputField.text = "mine";
        box.OnSendClick();
        // One head gives another channel, 11, and the other gives the user as sender; neither
        // message may be listed.
        foreach (string head in new[] { "11|c|2|Tom|0|1|0||", "10|c|1|Me|0|1|0||" })
            phone.SendToDefaultChannel(new ChatMessagePacket { Type = 4, MessageType = 10, Head = head, Message = "x" }, null);
        Assert.Equal(new[] { "mine" }, Shown().Select(m => m.mSrtMsg));
    }

    /// <summary>Group 2 (server id; a first group takes id 1) of user 1 with member Ann, and the user's local row.</summary>
    static ek_user_channels Group()
    {
        // A blank first group, so Readers takes server id 2.
        Server.Store.Add("ek_system_channels", Store.New("ek_system_channels"));
        Server.Store.Add("ek_system_channels", Store.New("ek_system_channels", "adminid", 1, "type", 3, "showname", "Readers", "region", "Beijing", "info", "we read"));
        foreach (string name in new[] { "Me", "Ann" })
        {
            Dictionary<string, object> user = Server.Store.Add("ek_users", Store.New("ek_users", "username", name));
            // Me and Ann are each made members of group 2; Ann's row has userid 2.
            Server.Store.Add("ek_user_channels", Store.New("ek_user_channels", "userid", user["id"], "channelid", 2, "ctype", 3));
        }
        ek_user_channels channel = new ek_user_channels();
        channel.Userid = 1;
        channel.Channelid = 2;
        channel.Ctype = 3;
        channel.Cadminid = 1;
        // The user's local row for group 2, type 3, owned by user 1.
        EkInitManager.Instance.inseartData_ek_user_channels(channel);
        return channel;
    }

    [Fact]
    public void AGroupsDetailsAndMembersAreFetchedAndItsOwnerSwitchesVerifyAndStatus()
    {
        EkFriendMessageBox box = root.GetComponent<EkFriendMessageBox>();
        box.UserChannel = Group();
        box.showGroupBox();
        EkFriendGroupItemDetail form = F<GameObject>(root.GetComponent<EkFriendGroupBox>(), "groupDetailBox").GetComponent<EkFriendGroupItemDetail>();
        // Opening the group fetches its details and its members, Me then Ann.
        Assert.True(Harness.Wait(() => form.detailNameText.text == "Readers" && Harness.Dialogs().Length == 0));
        Assert.Equal(new[] { "Me", "Ann" }, EkFriendGroupUserListDataSourceMgr.Get.ItemDataList.Select(i => i.mName));
        // bannerbox shows when the user is the group's admin.
        Assert.True(form.bannerbox.activeSelf);

        form.ismodifySlider.value = 1;
        // Waits for the verify switch's request to finish before status is switched.
        Assert.True(Harness.Wait(() => Harness.Dialogs().Length == 0));
        form.statusSlider.value = 1;
        // Status is awaited in the local table, then both switches are checked on the server.
        Assert.True(Harness.Wait(() => EkInitManager.Instance.selectData_ek_system_channels("where systemid = 2")[0].Status == 1));
        Dictionary<string, object> group = Server.Store.Find("ek_system_channels", "id", 2);
        Assert.Equal(new[] { 1, 1 }, new[] { Store.I(group, "isverify"), Store.I(group, "status") });
    }

    [Fact]
    public void CreatingAGroupStoresAndJoinsIt()
    {
        EkFriendGroupBox groupBox = root.GetComponent<EkFriendGroupBox>();
        EkFriendGroupItemDetail form = F<GameObject>(groupBox, "groupDetailBox").GetComponent<EkFriendGroupItemDetail>();
        // With no group set the form opens in add mode.
        Assert.True(form.addbox.activeSelf);
        form.nameText.text = "Readers";
        form.regionText.text = "Beijing";
        form.infoText.text = "we read";
        form.addButton.onClick.Invoke();
        Assert.Equal("创建群成功！", Toast());
        ek_user_channels channel = EkInitManager.Instance.UserQuery.SELECT<ek_user_channels>("cshowname", "Readers")[0];
        // The new group is stored locally with the user as admin, with its region on the server,
        // and its channel is joined.
        Assert.Equal(1, channel.Cadminid);
        Assert.Equal("Beijing", Store.S(Server.Store.Find("ek_system_channels", "id", channel.Channelid), "region"));
        Assert.Contains(channel.Channelid.ToString(), MyChannels());
    }

    [Fact]
    public void TheNameRegionAndIntroductionBoxesWriteTheirTextsToTheGroupForm()
    {
        EkFriendGroupBox groupBox = root.GetComponent<EkFriendGroupBox>();
        EkFriendGroupItemDetail form = F<GameObject>(groupBox, "groupDetailBox").GetComponent<EkFriendGroupItemDetail>();
        ek_system_channels channel = new ek_system_channels();
        channel.Showname = "Readers";
        // The name box takes its starting text from the group box's systemchannel.
        groupBox.systemchannel = channel;
        EkFriendGroupNameBox name = root.GetComponent<EkFriendGroupNameBox>();
        EkFriendGroupRegionBox region = root.GetComponent<EkFriendGroupRegionBox>();
        EkFriendGroupInfoBox info = root.GetComponent<EkFriendGroupInfoBox>();

        form.nameButton.onClick.Invoke();
        Assert.Equal("Readers", F<InputField>(name, "groupNameInputField").text);
        F<InputField>(name, "groupNameInputField").text = "Book club";
        name.OnDoneButton();
        form.regionButton.onClick.Invoke();
        F<InputField>(region, "groupRegionInputField").text = "Shanghai";
        region.OnDoneButton();
        form.infoButton.onClick.Invoke();
        F<InputField>(info, "groupInfoInputField").text = "we read on Sundays";
        info.OnDoneButton();
        // Each box's done button writes its text back to the matching text on the form.
        Assert.Equal(new[] { "Book club", "Shanghai", "we read on Sundays" }, new[] { form.nameText.text, form.regionText.text, form.infoText.text });
        Harness.Wait(() => false, 1);
        Assert.Empty(Player.Errors);
    }

    /// <summary>
    /// Taps the given row of a list through the row's Button.
    /// </summary>
    static void Tap(EkItemScrollView list, int row) { list.content.GetChild(row).GetComponent<Button>().onClick.Invoke(); }

    [Fact]
    public void TheFriendListShowsTheFriendsEachOpeningItsCardWithItsRoleTitle()
    {
        EkFriendListScrollView list = root.GetComponent<EkFriendListScrollView>();
        // The list shows the two stored friends, Ann then Bob.
        Assert.Equal(new[] { "Ann", "Bob" }, list.content.Cast<Transform>().Select(r => r.Find("Text").GetComponent<Text>().text));
        Tap(list, 1);
        // Bob's card shows his name and the role title expected for his default role.
        Assert.Equal(("Bob", "新手"), (card.usernameText.text, card.jueseText.text));
        Assert.True(card.sendMessage.activeSelf);
        Tap(list, 0);
        Assert.Equal("Ann", card.usernameText.text);
        Harness.Wait(() => false, 1);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AMembersRowOpensTheMembersCardWhoseRemoveTakesTheMemberOut()
    {
        EkFriendMessageBox box = root.GetComponent<EkFriendMessageBox>();
        box.UserChannel = Group();
        box.showGroupBox();
        Assert.True(Harness.Wait(() => EkFriendGroupUserListDataSourceMgr.Get.ItemDataList.Count == 2 && Harness.Dialogs().Length == 0));
        // Row 1 is Ann, the member who is not the user.
        Tap(root.GetComponent<EkFriendGroupUserListScrollView>(), 1);
        EkFriendItem memberCard = root.GetComponent<EkFriendGroupUserDetailBox>().contentDetailBox.GetComponent<EkFriendItem>();
        Assert.Equal(("Ann", "新手"), (memberCard.usernameText.text, memberCard.jueseText.text));
        // The member card shows banner.
        Assert.True(memberCard.banner.activeSelf);
        Harness.Wait(() => false, 1);
        Assert.Empty(Player.Errors);
        memberCard.removeButton.onClick.Invoke();
        Assert.Equal("已移出群！", Toast());
        // Remove sets Ann's server membership row for group 2 to visible 1.
        Assert.Equal(1, Store.I(Server.Store.Find("ek_user_channels", "userid", 2, "channelid", 2), "visible"));
    }

    [Fact]
    public void TheOpenChatsChannelIsTheOneSentToAlsoAfterAGroupIsCreated()
    {
        ChatClient bob = new ChatClient("10Bob");
        // Bob joins 22. Item 1 of the friend list is Bob's chat on that channel.
        bob.SetDefaultChannel("22", null);
        List<string> got = new List<string>();
        bob.MessageReceived += p => got.Add(p.Message);
        EkFriendMessageBox box = OpenChat(EkFriendListDataSourceMgr.Get.mItemDataList[1]);
        box.InputField.text = "hi Bob";
        box.OnSendClick();
        bob.SendToDefaultChannel(new ChatMessagePacket { Type = 4, MessageType = 10, Head = "22|c|3|Bob|0|1|0||", Message = "hi" }, null);

        EkFriendGroupItemDetail form = F<GameObject>(root.GetComponent<EkFriendGroupBox>(), "groupDetailBox").GetComponent<EkFriendGroupItemDetail>();
        form.nameText.text = "Readers";
        form.regionText.text = "Beijing";
        form.infoText.text = "we read";
        // Creating a group joins a new channel, and the open chat must keep sending to 22.
        form.addButton.onClick.Invoke();
        Assert.Equal("创建群成功！", Toast());
        box.InputField.text = "still you";
        box.OnSendClick();
        // Bob received both texts, from before and after the group was created.
        Assert.Equal(new[] { "hi Bob", "still you" }, got);
        Assert.Equal(new[] { "hi Bob", "hi", "still you" }, Shown().Select(m => m.mSrtMsg));
    }

    /// <summary>The group's details as the chat box opens them.</summary>
    EkFriendGroupItemDetail ShowGroup(ek_user_channels channel)
    {
        EkFriendMessageBox box = root.GetComponent<EkFriendMessageBox>();
        box.UserChannel = channel;
        box.showGroupBox();
        EkFriendGroupItemDetail form = F<GameObject>(root.GetComponent<EkFriendGroupBox>(), "groupDetailBox").GetComponent<EkFriendGroupItemDetail>();
        // Ready once the fetched name shows and no popup is left.
        Assert.True(Harness.Wait(() => form.detailNameText.text == "Readers" && Harness.Dialogs().Length == 0));
        return form;
    }

    [Fact]
    public void TheOwnersEditedGroupIsSavedOnTheServerAndLocally()
    {
        EkFriendGroupItemDetail form = ShowGroup(Group());
        // Switches the group box into edit mode.
        F<Button>(root.GetComponent<EkFriendGroupBox>(), "modifyButton").onClick.Invoke();
        EkFriendGroupNameBox name = root.GetComponent<EkFriendGroupNameBox>();
        form.nameButton.onClick.Invoke();
        F<InputField>(name, "groupNameInputField").text = "Book club";
        name.OnDoneButton();
        form.modifyButton.onClick.Invoke();
        // Sends the edit; the new name shows once the server has answered.
        Assert.True(Harness.Wait(() => form.detailNameText.text == "Book club" && Harness.Dialogs().Length == 0));
        Dictionary<string, object> group = Server.Store.Find("ek_system_channels", "id", 2);
        // Only the name changed; region and info keep their seeded values.
        Assert.Equal(new[] { "Book club", "Beijing", "we read" }, new[] { Store.S(group, "showname"), Store.S(group, "region"), Store.S(group, "info") });
        // The new name is saved locally in both places: the group's showname and the user's
        // channel cshowname.
        Assert.Equal("Book club", EkInitManager.Instance.selectData_ek_system_channels("where systemid = 2")[0].Showname);
        Assert.Equal("Book club", EkInitManager.Instance.UserQuery.SELECT<ek_user_channels>("channelid", 2)[0].Cshowname);
    }

    [Fact]
    public void AnEditTheServerRefusesIsNotSavedLocally()
    {
        EkFriendGroupItemDetail form = ShowGroup(Group());
        F<Button>(root.GetComponent<EkFriendGroupBox>(), "modifyButton").onClick.Invoke();
        // Empties the server's groups, so the edit finds no row and fails.
        lock (Server.Store.Lock) Server.Store.Table("ek_system_channels").Clear();
        form.nameText.text = "Book club";
        form.modifyButton.onClick.Invoke();
        Assert.Equal("编辑群信息失败！", Toast());
        // Neither local table takes the refused name.
        Assert.Equal("Readers", EkInitManager.Instance.selectData_ek_system_channels("where systemid = 2")[0].Showname);
        Assert.Equal("Readers", EkInitManager.Instance.UserQuery.SELECT<ek_user_channels>("channelid", 2)[0].Cshowname);
    }

    [Fact]
    public void AMemberRemovingAGroupTakesItOffTheListAndLeavesItsChannel()
    {
        ek_user_channels channel = Group();
        // Admin is now user 2, so the user is only a member.
        channel.Cadminid = 2;
        EkInitManager.Instance.updateData_ek_user_channels(channel);
        EkInitManager.Instance.joinNewChannel(channel);
        ShowGroup(channel).removeButton.onClick.Invoke();
        // A member's remove sets Visible to 1 in the ItemData, the local table and the server, and
        // leaves the channel.
        Assert.True(Harness.Wait(() => channel.Visible == 1 && Harness.Dialogs().Length == 0));
        Assert.Equal(1, EkInitManager.Instance.UserQuery.SELECT<ek_user_channels>("channelid", 2)[0].Visible);
        Assert.Equal(1, Store.I(Server.Store.Find("ek_user_channels", "userid", 1, "channelid", 2), "visible"));
        Assert.DoesNotContain("2", MyChannels());
    }

    [Fact]
    public void TheStartJoinsTheUsersChannelsButTheBlockedOnes()
    {
        StoreFriend(4, "Tom", 31);
        ek_user_channels blocked = (ek_user_channels)StoreFriend(5, "Sam", 32).mData;
        // Sam's channel is blocked before the restart.
        blocked.Enable = 1;
        EkInitManager.Instance.updateData_ek_user_channels(blocked);
        ElroLin.SceneManager.Instance.ShowScene("LaunchScene", null, null);
        // Waits for a fresh home screen whose friend list is not open yet.
        Assert.True(Harness.Wait(() => Harness.Find<EkHomeSceneController>() != null && Harness.Find<EkFriendListDataSourceMgr>() == null));
        Assert.Contains("31", MyChannels());
        Assert.DoesNotContain("32", MyChannels());
    }

    [Fact]
    public void RemoveOnAFriendsCardTakesTheFriendsRowOffTheChannel()
    {
        detail.friendData = Friend(5);
        card.removeButton.onClick.Invoke();
        Assert.Equal("已移出群！", Toast());
        // Remove on a friend card marks the friend's row on that channel, not the user's, and
        // sends no friend request.
        Assert.Equal(1, Store.I(Server.Store.Find("ek_user_channels", "userid", 4, "channelid", 5), "visible"));
        Assert.Empty(Server.Store.Table("ek_user_add_message"));
    }

    [Fact]
    public void AReusedCardShowsTheBlockOfItsChannelAndAMemberOfNoFriendIsBlockedOnIt()
    {
        ItemData blocked = Friend(5);
        ((ek_user_channels)blocked.mData).Enable = 1;
        detail.friendData = blocked;
        // The card first shows a blocked channel. Tom on an unblocked channel then has to bring
        // the slider back to 0.
        detail.resetBox(1);
        detail.friendData = Friend(6);
        detail.resetBox(1);
        Assert.Equal(0, card.blackSlider.value);

        EkFriendGroupUserDetailBox member = root.GetComponent<EkFriendGroupUserDetailBox>();
        Slider slider = member.contentDetailBox.GetComponent<EkFriendItem>().blackSlider;
        member.friendData = blocked;
        member.resetBox(2);
        ItemData stranger = Friend(7);
        stranger.mFriend = null;
        member.friendData = stranger;
        // A member with no friend row also shows unblocked after the blocked one.
        member.resetBox(2);
        Assert.Equal(0, slider.value);
        // Blocking from the member card blocks the channel on the stranger's ItemData; this is
        // given up to 10.
        slider.value = 1;
        ek_user_channels channel = (ek_user_channels)stranger.mData;
        Assert.True(Harness.Wait(() => channel.Enable == 1 && Harness.Dialogs().Length == 0, 10));
        Assert.Equal(1, Store.I(Server.Store.Find("ek_user_channels", "userid", 1, "channelid", 7), "enable"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheGroupsEditButtonTogglesOnceAfterThePanelIsShownAgainAndIsTheOwnersOnly()
    {
        ek_user_channels channel = Group();
        ShowGroup(channel);
        EkFriendGroupBox groupBox = root.GetComponent<EkFriendGroupBox>();
        Button edit = F<Button>(groupBox, "modifyButton");
        root.SetActive(false);
        // Hiding and showing the panel must not add the edit listener a second time.
        root.SetActive(true);
        // One tap shows the cancel text, and a second tap shows the edit text again.
        edit.onClick.Invoke();
        Assert.Equal("取消", F<Text>(groupBox, "modifyText").text);
        edit.onClick.Invoke();
        Assert.Equal("编辑", F<Text>(groupBox, "modifyText").text);

        // With user 2 as admin, the group shown again hides the edit button.
        channel.Cadminid = 2;
        root.GetComponent<EkFriendMessageBox>().showGroupBox();
        Harness.Wait(() => false, 1);
        Assert.False(edit.gameObject.activeSelf);
    }
}
