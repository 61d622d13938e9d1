public static class CardCommands
{
        public static void Move(bool isHost, int index)
        {
            MatchManager.GetBoard(isHost).OnMove(index);
        }


        public static void Confirm(bool isHost, int index, int target)
        {
            MatchManager.GetBoard(isHost).OnConfirm(index, target);
        }


        public static void Cancel(bool isHost, int target)
        {
            MatchManager.GetBoard(isHost).OnCancel(target);
        }
}
