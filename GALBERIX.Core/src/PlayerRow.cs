/*
 * Builds table rows that show a squad player as two cells, and turns a player list into rows
 * grouped under section headers by short position name. The avatar cell sits at index 0 and the
 * info cell at index 1. The setters and IsOnField reach those cells by index and cast, so they
 * depend on that order. The background comes from the player's end date, first at construction and
 * again on each UpdateBackground call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALBERIX.Core
{
    public class PlayerRow : TableRow
    {
        private bool _isOnField;

        #region Data

        public SquadPlayerData Player { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Cell order matters: the setters below cast Cells[0] to AvatarCell and Cells[1] to
        /// PlayerInfoCell.
        /// </summary>
        public PlayerRow(SquadPlayerData player, string shirtName, bool showShirt) : base(
           new TableCell[]
            {
                new AvatarCell(player.Country, player.Head, player.ID, true),
                new PlayerInfoCell(player.Name, player.Strength, player.YellowCards, player.HasRedCard, player.Injured, player.IsForSale, shirtName, player.Shirt, showShirt),
            })
        {
            Player = player;
            // Player must be assigned first, since the background is computed from
            // Player.EndDateValue.
            UpdateBackground();
        }

        /// <summary>
        /// A SectionRow is added whenever the short position name differs from the previous
        /// player's, so headers group only consecutive players; without ordering, positions GK, DF,
        /// GK would produce three headers.
        /// </summary>
        public static List<ITableRow> GetPlayersTableRows<T>(IEnumerable<T> players, Action<PlayerRow, T> setup, string shirtName, bool orderPlayers, bool showShirt) where T : SquadPlayerData
        {
            string positionName = string.Empty;
            List<ITableRow> rows = new List<ITableRow>();

            // Ordering sorts by position order, then by strength from strongest to weakest within
            // each position.
            var finalCollection = orderPlayers ? players.OrderBy(x => x.GetPositionOrder()).ThenByDescending(x => x.Strength) : players;
            foreach (var player in finalCollection)
            {
                string currPosName = player.GetShortPositionName();
                if (positionName != currPosName)
                {
                    positionName = currPosName;
                    rows.Add(new SectionRow { Name = currPosName });
                }

                var row = new PlayerRow(player, shirtName, showShirt);
                // setup may be null; when given, it runs after each row is built and before that
                // row is added.
                setup?.Invoke(row, player);
                rows.Add(row);
            }

            return rows;
        }

        public void SetCountry(string country)
        {
            (Cells[0] as AvatarCell).CountryCode = country;
        }

        public void SetName(string name)
        {
            (Cells[1] as PlayerInfoCell).Name = name;
        }

        public void SetInjured(int value)
        {
            (Cells[1] as PlayerInfoCell).Injured = value;
        }

        public void SetShirtNumber(int number)
        {
            (Cells[1] as PlayerInfoCell).ShirtNumber = number;
        }

        public void SetStrength(decimal strength)
        {
            (Cells[1] as PlayerInfoCell).Strength = strength;
        }

        public void SetSellStatus(bool isForSale)
        {
            (Cells[1] as PlayerInfoCell).IsForSale = isForSale;
        }

        public void UpdateBackground()
        {
            // A player whose end date is earlier than the current UTC time is shown with the
            // inactive background.
            Background = Player.EndDateValue < DateTime.UtcNow ? TableRowBackground.Inactive : TableRowBackground.Default;
        }

        public bool IsOnField
        {
            get => _isOnField;
            set
            {
                // Being on the field hides the avatar and lightens the name; clearing the flag
                // restores both.
                _isOnField = value;
                (Cells[0] as AvatarCell).AvatarVisible = !_isOnField;
                (Cells[1] as PlayerInfoCell).NameColor = _isOnField ? TableCellColor.Light : TableCellColor.Default;
            }
        }
        #endregion
    }
}
