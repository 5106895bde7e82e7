/*
 * Chat contracts. ChatInfo sends one message text, and ChatData returns an array of ChatMessage
 * items plus a user id. Each ChatMessage carries sender, team, logo, a date string and flags. It
 * also holds client-only values and a command that opens a comparison popup for the sender's team.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Input;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ChatData : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public ChatMessage[] Messages { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid UserId { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ChatInfo : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Message { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ChatMessage
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid UserId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Logo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Date { get; set; }
        public DateTime DateValue => Date.ParseToDate();

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Message { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsAdmin { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsMine { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsNewUser { get; set; }

        /// <summary>
        /// DateGroup and Header have no DataMember, so they are not serialized and stay at their
        /// defaults until client code sets them.
        /// </summary>
        public DateTime DateGroup { get; set; }
        public string Header { get; set; }
        /// <summary>
        /// Each read builds a new AsyncCommand. When run, it creates a ComparePopupViewModel for
        /// this message's TeamId and resolves IPopupService from ComponentFactory at that moment to
        /// show it.
        /// </summary>
        public ICommand ShowComparePopupCommand => new AsyncCommand(async () =>
        {
            var vm = new ComparePopupViewModel(true){TeamId = TeamId};
            await ComponentFactory.Resolve<IPopupService>().ShowPopupAsync(vm);
        });
    }
}
