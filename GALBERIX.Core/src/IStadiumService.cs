/*
 * GetStadium reports completion through an Action callback rather than a Task.
 */
using System;

namespace GALBERIX.Core
{
    public interface IStadiumService
    {
        System.Action OnGetPlayers { get; set; }

        void GetStadium(Action onSuccess);
    }
}
