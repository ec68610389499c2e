// Stand-in for the master server's chat client (Msf.Client.Chat): clients join, leave and send through an
// in-process hub, which hands a channel message to the channel's other members and a whisper to the named user.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EKMasterServer
{
    public class ChatMessagePacket
    {
        public byte Type;
        public byte MessageType;
        public string Head;
        public string Receiver;
        public string Sender;
        public string Message;
    }

    public static class Msf
    {
        public static class Client
        {
            /// <summary>This app's connection to the chat.</summary>
            public static readonly ChatClient Chat = new ChatClient(string.Empty);
        }
    }

    public class ChatClient
    {
        public delegate void SuccessCallback(bool isSuccessful, string error);
        public delegate void ChatChannelsCallback(List<string> channels, string error);

        /// <summary>The packet types of the master server's protocol: a whisper names a user, a channel message a channel.</summary>
        const byte WhisperType = 3, ChannelType = 4;

        static readonly object hubLock = new object();
        static readonly Dictionary<string, List<ChatClient>> channels = new Dictionary<string, List<ChatClient>>();
        static readonly List<ChatClient> clients = new List<ChatClient>();

        /// <summary>The name others see as the Sender of this client's packets.</summary>
        public string Username;
        string defaultChannel;

        public event Action<ChatMessagePacket> MessageReceived;
        public event Action<string, string> UserJoinedChannel;
        public event Action<string, string> UserLeftChannel;

        public ChatClient(string username)
        {
            Username = username;
            lock (hubLock) clients.Add(this);
        }

        /// <summary>
        /// Callbacks here run at once on the calling thread, before the call returns, and the
        /// events of other clients fire inside the sender's call; the master server's chat client
        /// instead answers once the server replies over its network connection.
        /// </summary>
        static void Answer(SuccessCallback callback, string error)
        {
            if (callback != null) callback(error == null, error);
        }

        List<ChatClient> Members(string channel)
        {
            lock (hubLock) return channels.TryGetValue(channel, out List<ChatClient> m) ? m.ToList() : new List<ChatClient>();
        }

        public void JoinChannel(string channel, SuccessCallback callback)
        {
            List<ChatClient> others = Members(channel);
            if (!others.Contains(this))
            {
                lock (hubLock)
                {
                    if (!channels.ContainsKey(channel)) channels[channel] = new List<ChatClient>();
                    channels[channel].Add(this);
                }
                foreach (ChatClient c in others) if (c.UserJoinedChannel != null) c.UserJoinedChannel(channel, Username);
            }
            Answer(callback, null);
        }

        public void LeaveChannel(string channel, SuccessCallback callback)
        {
            List<ChatClient> members = Members(channel);
            if (!members.Contains(this)) { Answer(callback, "You're not in the '" + channel + "' channel"); return; }
            lock (hubLock) channels[channel].Remove(this);
            if (defaultChannel == channel) defaultChannel = null;
            foreach (ChatClient c in members) if (c != this && c.UserLeftChannel != null) c.UserLeftChannel(channel, Username);
            Answer(callback, null);
        }

        /// <summary>Joins the channel if needed and makes it the one SendToDefaultChannel talks in.</summary>
        public void SetDefaultChannel(string channel, SuccessCallback callback)
        {
            JoinChannel(channel, null);
            defaultChannel = channel;
            Answer(callback, null);
        }

        public void GetMyChannels(ChatChannelsCallback callback)
        {
            List<string> mine;
            lock (hubLock) mine = channels.Where(kv => kv.Value.Contains(this)).Select(kv => kv.Key).ToList();
            callback(mine, null);
        }

        public void SendToDefaultChannel(ChatMessagePacket packet, SuccessCallback callback)
        {
            if (defaultChannel == null) { Answer(callback, "No default channel"); return; }
            Deliver(packet, defaultChannel, Members(defaultChannel), callback);
        }

        public void SendMessage(ChatMessagePacket packet, SuccessCallback callback)
        {
            if (packet.Type == ChannelType)
            {
                List<ChatClient> members = Members(packet.Receiver ?? string.Empty);
                if (!members.Contains(this)) { Answer(callback, "You're not in the '" + packet.Receiver + "' channel"); return; }
                Deliver(packet, packet.Receiver, members, callback);
            }
            else if (packet.Type == WhisperType)
            {
                List<ChatClient> to;
                lock (hubLock) to = clients.Where(c => c != this && c.Username == packet.Receiver).ToList();
                if (to.Count == 0) { Answer(callback, "User '" + packet.Receiver + "' is not online"); return; }
                Deliver(packet, packet.Receiver, to, callback);
            }
            else Answer(callback, "Invalid message type");
        }

        /// <summary>Each receiver but the sender gets its own copy, addressed and signed by the hub.</summary>
        void Deliver(ChatMessagePacket packet, string receiver, List<ChatClient> to, SuccessCallback callback)
        {
            foreach (ChatClient c in to)
            {
                if (c == this || c.MessageReceived == null) continue;
                c.MessageReceived(new ChatMessagePacket { Type = packet.Type, MessageType = packet.MessageType, Head = packet.Head,
                    Message = packet.Message, Receiver = receiver, Sender = Username });
            }
            Answer(callback, null);
        }
    }
}
