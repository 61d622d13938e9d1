/// <summary>
/// Forwards card Move, Confirm and Cancel requests to the board that MatchManager.GetBoard returns
/// for the side flag, passing index and target unchanged.
/// </summary>
public static class CardCommands
{
        public static void Move(bool isHost, int index)
        {
            MatchManager.GetBoard(isHost).SelectIndex(index);
        }


        public static void Confirm(bool isHost, int index, int target)
        {
            MatchManager.GetBoard(isHost).ConfirmSelection(index, target);
        }


        public static void Cancel(bool isHost, int target)
        {
            MatchManager.GetBoard(isHost).CancelSelection(target);
        }
}
