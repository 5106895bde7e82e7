/*
 * Lineup status for a match, with commands for the view. Showing the warning resolves the popup
 * service and picks the message from the status.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Input;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class NewLineupStatusData : BaseMatchData
    {
        [DataMember(EmitDefaultValue = false)]
        public LineupStatus LineupStatus { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsLeagueMatch { get; set; }

        /// <summary>
        /// Each read builds a new Command; neither command has DataMember, so neither is
        /// serialized.
        /// </summary>
        public ICommand ShowWarningCommand { get { return new Command(ShowPopUp); } }
        public ICommand ShowLineupCommand { get; set; }

        [IgnoreDataMember]
        public string TutorialControlId { get; set; }

        private void ShowPopUp()
        {
            // Only Incomplete gets the incomplete-lineup text; every other status shows the
            // no-lineup message.
            ComponentFactory.Resolve<IPopupService>().ShowOkMessage(this.LineupStatus == LineupStatus.Incomplete ? "LineupIncompleteMessage".Translate() : "NoLineupMessage".Translate(), Character.Coach);
        }
    }
}
