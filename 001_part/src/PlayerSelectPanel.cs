/*
 * Drives one side's character-select cursor over a grid of numbered slots and holds up to two
 * confirmed picks, each with a spawned character and a confirm mark. Input runs in two stages:
 * SetInputState stores the pressed flags, and HandleInput turns them into Move, Confirm and Cancel
 * events through InputDispatcher.RecordCardEvent. SelectIndex, ConfirmSelection and
 * CancelSelection then change the cursor and picks. Create sets the side, and Open then uses it to
 * build the preview selector, choose the start slot and fetch the spawn points. peerPanel must be
 * assigned before previews or confirms, because skin choice reads the peer panel's picks.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSelectPanel : MonoBehaviour
{
    /// <summary>
    /// These input flags are written by SetInputState and copied into locals at the start of
    /// HandleInput.
    /// </summary>
    bool m_UpPressed;
    bool m_DownPressed;
    bool m_LeftPressed;
    bool m_RightPressed;
    bool m_CanConfirm;
    bool m_CanCancel;
    /// <summary>
    /// When set, a confirm is accepted even on a slot whose state is locked.
    /// </summary>
    bool m_OnlyUpdateGrid;
    public Transform cursor;
    public GameObject confirmMarkPrefab;
    public GameObject pawnPanelPrefab;
    ChoicePanel m_Selector;
    [System.NonSerialized] public PlayerSelectPanel peerPanel;
    bool m_Activated;
    public bool IsOpen => m_Activated;
    NumberedSlot[] m_Slots;
    /// <summary>
    /// A null value means no slot is under the cursor; SelectIndex(-1) produces it and
    /// UpdateSelector then hides the cursor.
    /// </summary>
    NumberedSlot m_CurrentSlot;
    public NumberedSlot GetSelectedButton => m_CurrentSlot;
    PointRig m_PawnPoints;
    /// <summary>
    /// 选择时，涉及到的数据，和如何显示
    /// </summary>
    private ResultPack LeftResultPack;

    /// <summary>
    /// The second pick, filled by a confirm with position index 1; it is null until then.
    /// </summary>
    private ResultPack RightResultPack;

    /// <summary>
    /// This is set only by Create, and Open reads it, so Create must run before Open.
    /// </summary>
    private bool isLeftSide;
    public bool IsLeftSide => isLeftSide;
    void Awake()
    {
        cursor.gameObject.SetActive(false);
    }
    void OnDestroy()
    {
    }

    /// <summary>
    /// HandleInput stops cursor moves and confirms once this is true.
    /// </summary>
    public bool BothSelected()
    {
        return RightResultPack != null && LeftResultPack != null;
    }
    public void Open()
    {
        m_Selector = Instantiate(pawnPanelPrefab).GetComponent<ChoicePanel>();
        m_Selector.Init(isLeftSide);
        m_Slots = S4Godness.instance.Buttons();
        // The left panel starts on slot 0 and the right panel on slot 3.
        m_CurrentSlot = m_Slots[IsLeftSide ? 0 : 3];
        m_PawnPoints = S4Godness.instance.Confirm().GetSpawnPoints(IsLeftSide);
        cursor.gameObject.SetActive(true);
        UpdateSelector();

        cursor.transform.position = m_CurrentSlot.transform.position;
        m_Activated = true;
    }
    void UpdateSelector()
    {
        if (m_CurrentSlot == null)
        {
            cursor.gameObject.SetActive(false);
            m_Selector.ShowEmpty();
            return;
        }
        cursor.transform.position = m_CurrentSlot.transform.position;
        // A locked slot shows the locked preview and returns early, so no fighter is shown.
        if (GameData.instance.buttonState[m_CurrentSlot.GetSlotIndex()].Lock)
        {
            m_Selector.ShowLocked();
            return;
        }
        // Skin 1 is used when the peer already holds this slot with skin 0. For example, if the
        // peer picked slot 5 with skin 0, this side previews slot 5 with skin 1.
        var skin = IsDefaultSkinTaken(m_CurrentSlot.GetSlotIndex()) ? 1 : 0;
        m_Selector.ShowFighter(m_CurrentSlot.GetSlotIndex(), skin);
    }
    /// <summary>
    /// Returns the neighbour in a direction, but steps over the slot held by the first pick. If
    /// stepping over it leads nowhere, the cursor stays on the original slot. Trace: the pick is at
    /// slot 2 and the cursor is at 1 moving right, so the result is slot 3. If slot 2 has no right
    /// neighbour, the recursive call returns slot 2 and the method falls back to 1.
    /// </summary>
    NumberedSlot GetNeighborSlot(NumberedSlot slot, Direction dir)
    {
        NumberedSlot result;
        switch (dir)
        {
            case Direction.Up:
                result = slot.NeighborUp;
                break;
            case Direction.Down:
                result = slot.NeighborDown;
                break;
            case Direction.Left:
                result = slot.NeighborLeft;
                break;
            case Direction.Right:
                result = slot.NeighborRight;
                break;
            default:
                throw new System.ArgumentOutOfRangeException(nameof(dir), dir, null);
        }
        // Unity's bool conversion treats a missing or destroyed slot as false.
        if (result && LeftResultPack != null)
        {
            if (result == LeftResultPack.SelectButton)
            {
                result = GetNeighborSlot(result, dir);
                if (result == LeftResultPack.SelectButton)
                {
                    result = slot;
                }
            }
        }
        // At a grid edge with no neighbour, the cursor stays where it is.
        if (!result)
        {
            result = slot;
        }
        return result;
    }
    public void PlayFadeIn()
    {
        // The selector fades out while every child sprite fades to alpha 0 and rises 0.66 units
        // over 0.4 seconds.
        m_Selector.FadeOut();
        foreach (var sr in GetComponentsInChildren<SpriteRenderer>())
        {
            TweenHelper.Fade(EffectCategory.ChannelKind.General, sr, 0f, 0.4f);
            TweenHelper.MoveY(EffectCategory.ChannelKind.General, sr.transform, sr.transform.position.y + 0.66f, 0.4f, false);
        }
    }
    public void Close()
    {
        m_Selector.Disappear();
        LeftResultPack.Release();
        RightResultPack.Release();
        LeftResultPack = null;
        RightResultPack = null;
        m_Activated = false;
        // Unity's bool check skips Destroy when this object has already been destroyed.
        if (this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Yields 0 to 2 entries, with the first pick listed before the second.
    /// </summary>
    public void GetResults(out List<SelectionEntry> package)
    {
        package = new List<SelectionEntry>();
        if (LeftResultPack != null)
        {
            SelectionEntry pack;
            pack.ButtonIndex = LeftResultPack.SelectButton.GetSlotIndex();
            pack.SkinIndex = LeftResultPack.Skin;
            package.Add(pack);
        }
        if (RightResultPack != null)
        {
            SelectionEntry pack;
            pack.ButtonIndex = RightResultPack.SelectButton.GetSlotIndex();
            pack.SkinIndex = RightResultPack.Skin;
            package.Add(pack);
        }
    }

    /// <summary>
    /// Both picks must exist, since neither pack is null-checked.
    /// </summary>
    public void HidePawns()
    {
        LeftResultPack.Pawn.gameObject.SetActive(false);
        LeftResultPack.Pawn.Weapon.gameObject.SetActive(false);
        RightResultPack.Pawn.gameObject.SetActive(false);
        RightResultPack.Pawn.Weapon.gameObject.SetActive(false);
    }
    /// <summary>
    /// Only the peer's picks count; this panel's own picks are not checked.
    /// </summary>
    bool IsDefaultSkinTaken(int slotIndex)
    {
        peerPanel.GetResults(out var unavailables);
        foreach (var unavailable in unavailables)
        {
            if (unavailable.ButtonIndex == slotIndex && unavailable.SkinIndex == 0)
            {
                return true;
            }
        }
        return false;
    }
    public struct SelectionEntry
    {
        public int ButtonIndex;

        public int SkinIndex;
    }
    private enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }
    int GetConfirmedCount()
    {
        peerPanel.GetResults(out var peerSelections);
        GetResults(out var ownSelections);
        // The total ranges from 0 to 4, since each panel holds at most two picks.
        return peerSelections.Count + ownSelections.Count;
    }
    /// <summary>
    /// The stored flags take effect on the next HandleInput call.
    /// </summary>
    public void SetInputState(bool up, bool down, bool left, bool right, bool confirm, bool cancel, bool onlyUpdateGrid)
    {
        m_UpPressed = up;
        m_DownPressed = down;
        m_LeftPressed = left;
        m_RightPressed = right;
        m_CanConfirm = confirm;
        m_CanCancel = cancel;
        m_OnlyUpdateGrid = onlyUpdateGrid;
    }
    public void SelectIndex(int slotIndex)
    {
        // -1 clears the cursor slot, and any other value indexes m_Slots directly.
        if(slotIndex == -1)
        {
            m_CurrentSlot = null;
        }
        else
        {
            m_CurrentSlot = m_Slots[slotIndex];
        }
        UpdateSelector();
        AudioController.UI_Select();
    }
    public void ConfirmSelection(int slotIndex, int positionIndex)
    {
        // The skin is taken from the peer's picks at confirm time, matching the preview in
        // UpdateSelector.
        var skin = IsDefaultSkinTaken(slotIndex) ? 1 : 0;
        m_CurrentSlot = m_Slots[slotIndex];
        ResultPack resultPack = new ResultPack();
        resultPack.SelectButton = m_CurrentSlot;
        resultPack.Skin = skin;
        var confirmMark = Instantiate(confirmMarkPrefab);
        confirmMark.transform.position = m_CurrentSlot.transform.position;
        confirmMark.transform.parent = transform;
        resultPack.ConfirmMark = confirmMark;
        var character = Character.Instantiate(slotIndex);
        // positionIndex chooses both the spawn point and which pick the pack fills: 0 for the
        // first, 1 for the second.
        character.Init(IsLeftSide, m_PawnPoints.Points[positionIndex].position, skin == 0,true,isPlayer: true);
        // The weapon's facing flag is the negation of the side flag.
        character.Weapon.SetFacing(!IsLeftSide);
        character.Weapon.SetTint(IsLeftSide);
        character.SwitchSkin();
        resultPack.Pawn = character;
        if (positionIndex == 0)
        {
            LeftResultPack = resultPack;
        }
        else if (positionIndex == 1)
        {
            RightResultPack = resultPack;
        }
        else Debug.LogError("" + positionIndex);
        AudioController.UI_Confirm();
    }
    public void CancelSelection(int positionIndex)
    {
        if(positionIndex == 0)
        {
            if(LeftResultPack != null)
            {
                LeftResultPack.Release();
                LeftResultPack = null;
            }
        }
        else if(positionIndex == 1)
        {
            if(RightResultPack != null)
            {
                RightResultPack.Release();
                RightResultPack = null;
            }
        }
        else
        {
            Debug.LogError("" + positionIndex);

        }
        // The cursor may have been hidden by SelectIndex(-1) after a second pick, so cancelling
        // shows it again.
        if (!cursor.gameObject.activeSelf)
        {
            cursor.gameObject.SetActive(true);
        }
        AudioController.UI_Cancel();
    }
    public void HandleInput()
    {
        var up = m_UpPressed;
        var down = m_DownPressed;
        var left = m_LeftPressed;
        var right = m_RightPressed;
        var confirm = m_CanConfirm;
        var cancel = m_CanCancel;

        // If confirm and cancel arrive together, cancel wins.
        if (confirm && cancel) confirm = false;
        // 若尚未完成角色确认
        if (!BothSelected())
        {
            // 若发出了想移动光标的指令
            if (up || down || left || right)
            {
                // If several directions are held, priority runs up, then down, then left, then
                // right.
                var dir = Direction.Right;
                if (up)
                {
                    dir = Direction.Up;
                }
                else if (down)
                {
                    dir = Direction.Down;
                }
                else if (left)
                {
                    dir = Direction.Left;
                }
                else dir = Direction.Right;
                var nextSlot = GetNeighborSlot(m_CurrentSlot, dir);
                // An event is recorded only when the slot actually changes, for example not at a
                // grid edge.
                if (nextSlot != m_CurrentSlot)
                    InputDispatcher.RecordCardEvent(this, ActionType.Move, nextSlot.GetSlotIndex(), -1);
            }

            // 若玩家想要 确认选定
            if (confirm)
            {
                if (m_OnlyUpdateGrid || !GameData.instance.buttonState[m_CurrentSlot.GetSlotIndex()].Lock)
                {
                    if (LeftResultPack == null)
                    {
                        // The first confirm records position 0 and then a move to the right
                        // neighbour, so the cursor leaves the slot just picked.
                        InputDispatcher.RecordCardEvent(this, ActionType.Confirm, m_CurrentSlot.GetSlotIndex(), 0);
                        var nextSlot = GetNeighborSlot(m_CurrentSlot, Direction.Right);

                        InputDispatcher.RecordCardEvent(this, ActionType.Move, nextSlot.GetSlotIndex(), -1);
                    }
                    else if (RightResultPack == null)
                    {
                        InputDispatcher.RecordCardEvent(this, ActionType.Confirm, m_CurrentSlot.GetSlotIndex(), 1);
                        // After the second pick, a move to -1 is recorded; through SelectIndex
                        // this clears the cursor slot.
                        InputDispatcher.RecordCardEvent(this, ActionType.Move, -1, -1);
                    }
                }
            }
        }
        // Cancel applies only while exactly one pick exists. It records a move back to the first
        // pick's slot and then a cancel for position 0.
        if (RightResultPack == null)
        {
            if (LeftResultPack != null)
            {
                if (cancel)
                {
                    InputDispatcher.RecordCardEvent(this, ActionType.Move, LeftResultPack.SelectButton.GetSlotIndex(), -1);
                    InputDispatcher.RecordCardEvent(this, ActionType.Cancel, m_CurrentSlot.GetSlotIndex(), 0);
                }
            }
        }


    }
    public static PlayerSelectPanel Create(bool isLeftSide)
    {
        // The prefab is chosen by side; the side flag is set after Instantiate, so the prefab's
        // Awake sees it unset.
        var panel = Instantiate(isLeftSide ? GameData.instance.MenuLeftPlayerPrefab : GameData.instance.MenuRightPlayerPrefab).GetComponent<PlayerSelectPanel>();
        panel.isLeftSide = isLeftSide;
        return panel;
    }
    [System.Serializable]
    class ResultPack
    {
        public Character Pawn;
        public NumberedSlot SelectButton;
        public int Skin;
        public GameObject ConfirmMark;
        public void Release()
        {
            Pawn.Recycle();
            Destroy(ConfirmMark);
        }

    }
}
