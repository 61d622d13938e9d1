using System.Collections.Generic;
using UnityEngine;

public class PlayerSelectPanel : MonoBehaviour
{
    bool m_Bup;
    bool m_Bdown;
    bool m_Bleft;
    bool m_Bright;
    bool m_CanConfirm;
    bool m_CanCancel;
    bool m_OnlyUpdateGrid;
    public Transform cursor;
    public GameObject confirmMarkPrefab;
    public GameObject pawnPanelPrefab;
    ChoicePanel m_Selector;
    [System.NonSerialized] public PlayerSelectPanel peerPanel;
    bool m_Activated;
    public bool IsOpen => m_Activated;
    NumberedSlot[] m_Butts;
    NumberedSlot m_CurrConfirmButton;
    public NumberedSlot GetSelectedButton => m_CurrConfirmButton;
    PointRig m_PawnPoints;
    /// <summary>
    /// 选择时，涉及到的数据，和如何显示
    /// </summary>
    private ResultPack LeftResultPack;

    private ResultPack RightResultPack;

    private bool isRightSide;
    public bool IsRightSide => isRightSide;
    void Awake()
    {
        cursor.gameObject.SetActive(false);
    }
    void OnDestroy()
    {
    }

    public bool BothSelected()
    {
        return RightResultPack != null && LeftResultPack != null;
    }
    public void Open()
    {
        m_Selector = Instantiate(pawnPanelPrefab).GetComponent<ChoicePanel>();
        m_Selector.Init(isRightSide);
        m_Butts = S4Godness.instance.Buttons();
        m_CurrConfirmButton = m_Butts[IsRightSide ? 0 : 3];
        m_PawnPoints = S4Godness.instance.Confirm().S4_LoadConfirm(IsRightSide);
        cursor.gameObject.SetActive(true);
        UpdateSelector();

        cursor.transform.position = m_CurrConfirmButton.transform.position;
        m_Activated = true;
    }
    void UpdateSelector()
    {
        if (m_CurrConfirmButton == null)
        {
            cursor.gameObject.SetActive(false);
            m_Selector.ShowEmpty();
            return;
        }
        cursor.transform.position = m_CurrConfirmButton.transform.position;
        if (GameData.instance.buttonState[m_CurrConfirmButton.GetSlotIndex()].Lock)
        {
            m_Selector.ShowLocked();
            return;
        }
        var show02 = CheckSkin2(m_CurrConfirmButton.GetSlotIndex()) ? 1 : 0;
        m_Selector.ShowFighter(m_CurrConfirmButton.GetSlotIndex(), show02);
    }
    NumberedSlot GetUpButton(NumberedSlot a, Direction dir)
    {
        NumberedSlot result;
        switch (dir)
        {
            case Direction.Up:
                result = a.NeighborUp;
                break;
            case Direction.Down:
                result = a.Down;
                break;
            case Direction.Left:
                result = a.NeighborLeft;
                break;
            case Direction.Right:
                result = a.NeighborRight;
                break;
            default:
                throw new System.ArgumentOutOfRangeException(nameof(dir), dir, null);
        }
        if (result && LeftResultPack != null)
        {
            if (result == LeftResultPack.SelectButton)
            {
                result = GetUpButton(result, dir);
                if (result == LeftResultPack.SelectButton)
                {
                    result = a;
                }
            }
        }
        if (!result)
        {
            result = a;
        }
        return result;
    }
    public void PlayFadeIn()
    {
        m_Selector.FadeOut();
        foreach (var sr in GetComponentsInChildren<SpriteRenderer>())
        {
            TweenHelper.OverlapFade(EffectCategory.ChannelKind.General, sr, 0f, 0.4f);
            TweenHelper.OverlapMove(EffectCategory.ChannelKind.General, sr.transform, sr.transform.position.y + 0.66f, 0.4f, false);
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
        if (this)
        {
            Destroy(gameObject);
        }
    }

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

    public void HidePawns()
    {
        LeftResultPack.Pawn.gameObject.SetActive(false);
        LeftResultPack.Pawn.Weapon.gameObject.SetActive(false);
        RightResultPack.Pawn.gameObject.SetActive(false);
        RightResultPack.Pawn.Weapon.gameObject.SetActive(false);
    }
    bool CheckSkin2(int buttonOrder)
    {
        peerPanel.GetResults(out var unavailables);
        foreach (var unavailable in unavailables)
        {
            if (unavailable.ButtonIndex == buttonOrder && unavailable.SkinIndex == 0)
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
    int GetRemainConfirm()
    {
        peerPanel.GetResults(out var unavailablesLeft);
        GetResults(out var unavailablesRight);
        return unavailablesLeft.Count + unavailablesRight.Count;
    }
    public void SetInputState(bool up, bool down, bool left, bool right, bool confirm, bool cancel, bool onlyUpdateGrid)
    {
        m_Bup = up;
        m_Bdown = down;
        m_Bleft = left;
        m_Bright = right;
        m_CanConfirm = confirm;
        m_CanCancel = cancel;
        m_OnlyUpdateGrid = onlyUpdateGrid;
    }
    public void SelectIndex(int butt_order)
    {
        if(butt_order == -1)
        {
            m_CurrConfirmButton = null;
        }
        else
        {
            m_CurrConfirmButton = m_Butts[butt_order];
        }
        UpdateSelector();
        AudioController.UI_Select();
    }
    public void ConfirmSelection(int butt_order, int pos_order)
    {
        var Show01 = CheckSkin2(butt_order) ? 1 : 0;
        m_CurrConfirmButton = m_Butts[butt_order];
        ResultPack lp = new ResultPack();
        lp.SelectButton = m_CurrConfirmButton;
        lp.Skin = Show01;
        var confirmMark = Instantiate(confirmMarkPrefab);
        confirmMark.transform.position = m_CurrConfirmButton.transform.position;
        confirmMark.transform.parent = transform;
        lp.ConfirmMark = confirmMark;
        var character = Character.Instantiate(butt_order);
        character.Init(IsRightSide, m_PawnPoints.Points[pos_order].position, Show01 == 0,true,isPlayer: true);
        character.Weapon.SetWeapon(!IsRightSide);
        character.Weapon.SetWeaponOutLine(IsRightSide);
        character.SwitchSkin();
        lp.Pawn = character;
        if (pos_order == 0)
        {
            LeftResultPack = lp;
        }
        else if (pos_order == 1)
        {
            RightResultPack = lp;
        }
        else Debug.LogError("" + pos_order);
        AudioController.UI_Confirm();
    }
    public void CancelSelection(int pos_order)
    {
        if(pos_order == 0)
        {
            if(LeftResultPack != null)
            {
                LeftResultPack.Release();
                LeftResultPack = null;
            }
        }
        else if(pos_order == 1)
        {
            if(RightResultPack != null)
            {
                RightResultPack.Release();
                RightResultPack = null;
            }
        }
        else
        {
            Debug.LogError("" + pos_order);

        }
        if (!cursor.gameObject.activeSelf)
        {
            cursor.gameObject.SetActive(true);
        }
        AudioController.UI_Cancel();
    }
    public void HandleInput()
    {
        var rightOperations = m_Bup;
        var downOperations = m_Bdown;
        var leftOperations = m_Bleft;
        var rightOperation = m_Bright;
        var confirm = m_CanConfirm;
        var cancel = m_CanCancel;

        if (confirm && cancel) confirm = false;
        // 若尚未完成角色确认
        if (!BothSelected())
        {
            // 若发出了想移动光标的指令
            if (rightOperations || downOperations || leftOperations || rightOperation)
            {
                var dir = Direction.Right;
                if (rightOperations)
                {
                    dir = Direction.Up;
                }
                else if (downOperations)
                {
                    dir = Direction.Down;
                }
                else if (leftOperations)
                {
                    dir = Direction.Left;
                }
                else dir = Direction.Right;
                var upButton = GetUpButton(m_CurrConfirmButton, dir);
                if (upButton != m_CurrConfirmButton)
                    InputDispatcher.RecordCardEvent(this, ActionType.Move, upButton.GetSlotIndex(), -1);
            }

            // 若玩家想要 确认选定
            if (confirm)
            {
                if (m_OnlyUpdateGrid || !GameData.instance.buttonState[m_CurrConfirmButton.GetSlotIndex()].Lock)
                {
                    if (LeftResultPack == null)
                    {
                        InputDispatcher.RecordCardEvent(this, ActionType.Confirm, m_CurrConfirmButton.GetSlotIndex(), 0);
                        var upButton = GetUpButton(m_CurrConfirmButton, Direction.Right);

                        InputDispatcher.RecordCardEvent(this, ActionType.Move, upButton.GetSlotIndex(), -1);
                    }
                    else if (RightResultPack == null)
                    {
                        InputDispatcher.RecordCardEvent(this, ActionType.Confirm, m_CurrConfirmButton.GetSlotIndex(), 1);
                        InputDispatcher.RecordCardEvent(this, ActionType.Move, -1, -1);
                    }
                }
            }
        }
        if (RightResultPack == null)
        {
            if (LeftResultPack != null)
            {
                if (cancel)
                {
                    InputDispatcher.RecordCardEvent(this, ActionType.Move, LeftResultPack.SelectButton.GetSlotIndex(), -1);
                    InputDispatcher.RecordCardEvent(this, ActionType.Cancel, m_CurrConfirmButton.GetSlotIndex(), 0);
                }
            }
        }


    }
    public static PlayerSelectPanel Create(bool isRightSide)
    {
        var uip = Instantiate(isRightSide ? GameData.instance.MenuLeftPlayerPrefab : GameData.instance.MenuRightPlayerPrefab).GetComponent<PlayerSelectPanel>();
        uip.isRightSide = isRightSide;
        return uip;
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
