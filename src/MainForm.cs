/*
 * Builds the window around a single Board and wires the Game and Options menus to it. Each menu
 * handler only forwards to Board (NewGame, Pass, Level, UseSounds) and then calls UpdateChecks, so
 * the check marks are read back from the Board rather than kept here. The constructor must start a
 * game before the window first paints.
 */
using System;
using System.Windows.Forms;

namespace BackgammonMobile
{
    /// <summary>
    /// The main window: one Board filling it, and the menu that starts games, passes and sets the
    /// level and sounds. Closing the window disposes the Board, which saves those settings.
    /// </summary>
    internal sealed class MainForm : Form
    {
        private Board _board;
        private MenuItem[] _levelItems;
        private MenuItem _soundsItem;

        public MainForm()
        {
            Text = "Backgammon";
            _board = new Board();
            _board.Dock = DockStyle.Fill;
            Controls.Add(_board);

            MenuItem game = new MenuItem("&Game");
            game.MenuItems.Add(new MenuItem("New game against the &computer", OnNewComputerGame));
            game.MenuItems.Add(new MenuItem("New game for &two players", OnNewTwoPlayerGame));
            game.MenuItems.Add(new MenuItem("&Pass", OnPass));

            MenuItem options = new MenuItem("&Options");
            // Level items in menu order; an item's array index plus one is the level value the
            // Board uses, so Basic is 1 and Expert is 3.
            _levelItems = new MenuItem[3];
            _levelItems[0] = new MenuItem("&Basic", OnLevel);
            _levelItems[1] = new MenuItem("&Medium", OnLevel);
            _levelItems[2] = new MenuItem("&Expert", OnLevel);
            options.MenuItems.AddRange(_levelItems);
            options.MenuItems.Add("-");
            _soundsItem = new MenuItem("&Sounds", OnSounds);
            options.MenuItems.Add(_soundsItem);
            Menu = new MainMenu(new MenuItem[] { game, options });
            // Sets the first check marks from the Board's current level and sound setting.
            UpdateChecks();

            // OnPaint needs the chips that only NewGame creates.
            _board.NewGame(true);
            // Gives the Board keyboard focus so the digit and arrow keys reach it.
            ActiveControl = _board;
        }

        private void OnNewComputerGame(object sender, EventArgs e)
        {
            _board.NewGame(true);
        }

        private void OnNewTwoPlayerGame(object sender, EventArgs e)
        {
            _board.NewGame(false);
        }

        private void OnPass(object sender, EventArgs e)
        {
            _board.Pass();
        }

        private void OnLevel(object sender, EventArgs e)
        {
            // Only the three level items use this handler, so IndexOf is 0 to 2, and Medium, at
            // index 1, sets level 2.
            _board.Level = Array.IndexOf(_levelItems, sender) + 1;
            UpdateChecks();
        }

        private void OnSounds(object sender, EventArgs e)
        {
            _board.UseSounds = !_board.UseSounds;
            UpdateChecks();
        }

        private void UpdateChecks()
        {
            for (int i = 0; i < _levelItems.Length; i++)
                _levelItems[i].Checked = _board.Level == i + 1;
            _soundsItem.Checked = _board.UseSounds;
        }
    }
}
