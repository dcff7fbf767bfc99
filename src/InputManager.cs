/*
 * Turns touch, mouse and keyboard input into player jump messages posted through MessageKit, and
 * posts a Back input action whenever the Cancel button is released. Start splits the configured
 * viewport area into left and right halves and builds a two-state machine. Game state messages
 * switch that machine between ActiveState, whose update polls input each frame, and BlockedState,
 * which ignores input. The ExcludeLeftArea and ExcludeRightArea setters swap the handleTouch
 * delegate so that touches inside the excluded rectangles produce no jump.
 */
using Prime31.MessageKit;
using Prime31.StateKit;
using System;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Area values are insets from the viewport edges, not coordinates; see Contains.
    /// </summary>
    [SerializeField]
    private ViewportArea viewportArea;
    [SerializeField]
    private ViewportArea leftExcludedArea;
    [SerializeField]
    private ViewportArea rightExcludedArea;

    /// <summary>
    /// Halves of viewportArea built in Start; the touch handlers test these, not viewportArea
    /// itself.
    /// </summary>
    private ViewportArea leftArea;
    private ViewportArea rightArea;
    private SKStateMachine<InputManager> gameInputState;
    /// <summary>
    /// Holds HandleTouchNormal or HandleTouchWithExcludedAreas; only Start and the exclusion
    /// setters assign it.
    /// </summary>
    private HandleTouch handleTouch;
    private bool excludeRightArea;
    private bool excludeLeftArea;

    public bool GameInputActive
    {
        get => gameInputState.currentState is ActiveState;
        set
        {
            if (value)
            {
                gameInputState.changeState<ActiveState>();
            }
            else
            {
                gameInputState.changeState<BlockedState>();
            }
        }
    }

    public bool ExcludeRightArea
    {
        get => excludeRightArea;
        set
        {
            if (excludeRightArea == value)
                return;

            excludeRightArea = value;

            // The excluded handler is used while either flag is set, so clearing one flag keeps
            // exclusions active if the other is still on.
            if (excludeRightArea || excludeLeftArea)
            {
                handleTouch = HandleTouchWithExcludedAreas;
            }
            else
            {
                handleTouch = HandleTouchNormal;
            }
        }
    }

    public bool ExcludeLeftArea
    {
        get => excludeLeftArea;
        set
        {
            if (excludeLeftArea == value)
                return;

            excludeLeftArea = value;

            // Same choice as in ExcludeRightArea, so both setters always agree on the handler.
            if (excludeRightArea || excludeLeftArea)
            {
                handleTouch = HandleTouchWithExcludedAreas;
            }
            else
            {
                handleTouch = HandleTouchNormal;
            }
        }
    }

    private void Start()
    {
        // Keeps a handler already chosen by an exclusion setter that ran before Start.
        if (handleTouch == null)
        {
            handleTouch = HandleTouchNormal;
        }

        // areaEdge is the horizontal midpoint of viewportArea, which spans x from left to 1 -
        // right. With left 0.1 and right 0.1 the edge is 0.5, so leftArea accepts x in (0.1, 0.5)
        // and rightArea accepts x in (0.5, 0.9). A touch exactly at 0.5 hits neither because
        // Contains is strict.
        float areaEdge = (1 + viewportArea.left - viewportArea.right) * 0.5f;

        leftArea = new ViewportArea(viewportArea.left, 1 - areaEdge, viewportArea.top, viewportArea.bottom);
        rightArea = new ViewportArea(areaEdge, viewportArea.right, viewportArea.top, viewportArea.bottom);
        // The machine must exist before OnGameStateChanged runs, since the GameInputActive setter
        // changes its state.
        gameInputState = new SKStateMachine<InputManager>(this, new ActiveState());
        gameInputState.addState(new BlockedState());

        // Applies the current game state first, then subscribes for later changes.
        OnGameStateChanged(Game.State);
        MessageKit<GameState>.addObserver(MessageType.GameStateChanged, OnGameStateChanged);
    }

    private void OnDestroy()
    {
        MessageKit<GameState>.removeObserver(MessageType.GameStateChanged, OnGameStateChanged);
    }

    private void OnGameStateChanged(GameState gameState)
    {
        GameInputActive = gameState == GameState.Running || gameState == GameState.Prepared;
    }

    private void Update()
    {
        // Runs ActiveState or BlockedState polling; the Cancel check below runs in both states.
        gameInputState.update(Time.deltaTime);

        if (Input.GetButtonUp("Cancel"))
        {
            MessageKit<InputActionType>.post(MessageType.InputAction, InputActionType.Back);
        }
    }

    private bool HandleTouchNormal(Vector2 viewportTouchPosition)
    {
        if (leftArea.Contains(viewportTouchPosition))
        {
            PostLeftJump();
            return true;
        }

        if (rightArea.Contains(viewportTouchPosition))
        {
            PostRightJump();
            return true;
        }

        return false;
    }

    /// <summary>
    /// A touch inside a half's excluded rectangle returns false without trying the other half. The
    /// caller then treats it as unhandled and moves on to the next touch or the mouse.
    /// </summary>
    private bool HandleTouchWithExcludedAreas(Vector2 viewportTouchPosition)
    {
        if (leftArea.Contains(viewportTouchPosition))
        {
            if (excludeLeftArea && leftExcludedArea.Contains(viewportTouchPosition))
                return false;

            PostLeftJump();
            return true;
        }

        if (rightArea.Contains(viewportTouchPosition))
        {
            if (excludeRightArea && rightExcludedArea.Contains(viewportTouchPosition))
                return false;

            PostRightJump();
            return true;
        }

        return false;
    }

    private void PostLeftJump()
    {
        MessageKit<PlayerActionType>.post(MessageType.PlayerAction, PlayerActionType.JumpLeftStart);
    }

    private void PostRightJump()
    {
        MessageKit<PlayerActionType>.post(MessageType.PlayerAction, PlayerActionType.JumpRightStart);
    }

    private void PostJumpEnded()
    {
        MessageKit<PlayerActionType>.post(MessageType.PlayerAction, PlayerActionType.JumpEnd);
    }

    /// <summary>
    /// Polls input sources in a fixed priority: touches first, then the mouse, then the JumpLeft
    /// and JumpRight buttons. Each branch returns once it acts, so at most one player action is
    /// posted per frame.
    /// </summary>
    private class ActiveState : SKState<InputManager>
    {
        public override void update(float deltaTime)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                // A began touch outside both halves returns false and the loop continues; moved
                // and stationary touches are skipped.
                if (touch.phase == TouchPhase.Began)
                {
                    if (_context.handleTouch(Game.Camera.ScreenToViewportPoint(touch.position)))
                    {
                        return;
                    }
                }
                else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
                {
                    // Any ended or canceled touch ends the jump, whichever half it began in.
                    _context.PostJumpEnded();
                    return;
                }
            }

            // Clicks go through the same handler as touches, so exclusions apply to the mouse too.
            if (Input.GetMouseButtonDown(0) && _context.handleTouch(Game.Camera.ScreenToViewportPoint(Input.mousePosition)))
            {
                return;
            }

            if (Input.GetMouseButtonUp(0))
            {
                _context.PostJumpEnded();

                return;
            }

            if (Input.GetButtonDown("JumpLeft"))
            {
                _context.PostLeftJump();

                return;
            }

            if (Input.GetButtonDown("JumpRight"))
            {
                _context.PostRightJump();

                return;
            }

            if (Input.GetButtonUp("JumpLeft") || Input.GetButtonUp("JumpRight"))
            {
                _context.PostJumpEnded();

                return;
            }
        }
    }

    private class BlockedState : SKState<InputManager>
    {
        /// <summary>
        /// Left empty so no player actions are posted while blocked.
        /// </summary>
        public override void update(float deltaTime)
        {

        }
    }

    [Serializable]
    public struct ViewportArea
    {
        public float left;
        public float right;
        public float top;
        public float bottom;

        public ViewportArea(float left, float right, float top, float bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public bool Contains(Vector2 point)
        {
            return Contains(point.x, point.y);
        }

        /// <summary>
        /// Inside means x is between left and 1 - right and y is between bottom and 1 - top, all
        /// exclusive. For example, left 0.2 and right 0.3 accept x from 0.2 to 0.7.
        /// </summary>
        public bool Contains(float x, float y)
        {
            return x > left && x < 1 - right && y > bottom && y < 1 - top;
        }
    }

    /// <summary>
    /// Returns true when the touch produced a jump, which stops further polling that frame.
    /// </summary>
    private delegate bool HandleTouch(Vector2 viewportTouchPosition);

    /// <summary>
    /// Draws the two excluded rectangles in the editor as translucent cubes, green for left and
    /// blue for right, using the first GameCamera found.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        var gameCamera = FindObjectOfType<GameCamera>();

        var camera = gameCamera.GetComponent<Camera>();

        // The orthographic camera's visible world height and width, used to scale viewport
        // fractions to world units.
        float height = camera.orthographicSize * 2;
        float width = height * camera.aspect;

        // Center of the rectangle in viewport space; with left 0, right 0.8, top 0 and bottom 0.5
        // it is (0.1, 0.75).
        var leftAreaCenter = new Vector2(
            (1 - leftExcludedArea.right - leftExcludedArea.left) * 0.5f + leftExcludedArea.left,
            (1 - leftExcludedArea.top - leftExcludedArea.bottom) * 0.5f + leftExcludedArea.bottom);

        // Subtracting 0.5 makes the viewport center map to the camera position added below, so x
        // 0.1 becomes -0.4 times the width; z is fixed at 5.
        var leftAreaPoint = new Vector3(
            (leftAreaCenter.x - 0.5f) * width,
            (leftAreaCenter.y - 0.5f) * height,
            5f);

        var leftAreaSize = new Vector3(
            (1 - leftExcludedArea.right - leftExcludedArea.left) * width,
            (1 - leftExcludedArea.top - leftExcludedArea.bottom) * height,
            1);

        Gizmos.color = ColorUtils.SetA(Color.green, 0.5f);
        Gizmos.DrawCube(leftAreaPoint + camera.transform.position, leftAreaSize);

        var rightAreaCenter = new Vector2(
            (1 - rightExcludedArea.right - rightExcludedArea.left) * 0.5f + rightExcludedArea.left,
            (1 - rightExcludedArea.top - rightExcludedArea.bottom) * 0.5f + rightExcludedArea.bottom);

        var rightAreaPoint = new Vector3(
            (rightAreaCenter.x - 0.5f) * width,
            (rightAreaCenter.y - 0.5f) * height,
            5f);

        var rightAreaSize = new Vector3(
            (1 - rightExcludedArea.right - rightExcludedArea.left) * width,
            (1 - rightExcludedArea.top - rightExcludedArea.bottom) * height,
            1);

        Gizmos.color = ColorUtils.SetA(Color.blue, 0.5f);
        Gizmos.DrawCube(rightAreaPoint + camera.transform.position, rightAreaSize);
    }
}
