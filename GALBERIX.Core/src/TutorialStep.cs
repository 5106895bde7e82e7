/*
 * One step of the tutorial as the backend sends it: its texts, the control to highlight, the screen it takes place on (MenuID, TabIndex, SubmenuID) and its reward.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TutorialStep
    {
        [DataMember(EmitDefaultValue = false)]
        public string TopicID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string NextTopicID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Title { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Message { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CharacterID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ControlID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public MenuItemIdentifier MenuID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int TabIndex { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SubmenuIdentifier SubmenuID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool CanSkip { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool HasReward { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int RewardMoney { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int RewardStars { get; set; }
    }
}
