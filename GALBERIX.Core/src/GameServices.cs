namespace GALBERIX.Core
{
    /// <summary>
    /// The old backend's services; each name is its endpoint's file name, "Name.svc".
    /// </summary>
    public enum GameServices
    {
        AuthenticationService,
        PlayerService,
        TeamService,
        BidService
    }
}
