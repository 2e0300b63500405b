/*
 * Moves and turns an on-screen character across a columns × rows grid of UI cells, and reacts to
 * the trigger zones it enters. Commands arrive through the static OnUpdateDirection and
 * OnUpdateColor actions, which Awake subscribes and OnDestroy unsubscribes. A Front command steps
 * one cell if the target cell is inside the grid and walkable, Left and Right rotate the facing,
 * and Back is ignored. Sprite and position changes are redrawn asynchronously after a one-second
 * wait, and the move then tweens over 1.5 seconds. In the Tutorial3 step each accepted move or
 * turn is also reported to GP_Tutorial3.OnBlockCheckEvent.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Allavex.BlockCoding.BrainBlockMode
{
    public class GP_CharacterController : MonoBehaviour
    {
        /// <summary>
        /// Static, so any script can send a command without holding a reference to the character.
        /// </summary>
        public static System.Action<Direction> OnUpdateDirection;
        /// <summary>
        /// The colour id is passed to SetColor, where 0 hides every eye colour.
        /// </summary>
        public static System.Action<int> OnUpdateColor;
        [SerializeField]
        private Image character;
        [Header("<color=green> 캐릭터 모습")]
        [SerializeField]
        private Sprite frontCharacter;
        [SerializeField]
        private Sprite backCharacter;
        [SerializeField]
        private Sprite rightCharacter;
        [SerializeField]
        private Sprite leftCharacter;
        [Header("<color=green> 캐릭터 정면 눈 색깔")]
        [SerializeField]
        private GameObject frontEye;
        /// <summary>
        /// Indexed by colour id, so SetColor never shows the image in slot 0.
        /// </summary>
        [SerializeField]
        private Image[] frontEyeColor;
        [Header("<color=green> 캐릭터 왼쪽 눈 색깔")]
        [SerializeField]
        private GameObject leftEye;
        [SerializeField]
        private Image[] leftEyeColor;
        [Header("<color=green> 캐릭터 오른쪽 눈 색깔")]
        [SerializeField]
        private GameObject rightEye;
        [SerializeField]
        private Image[] rightEyeColor;
        [Header("<color=green> 캐릭터 위치 설정")]
        [SerializeField]
        private int columns = 4;
        [SerializeField]
        private int rows = 4;
        [SerializeField]
        private float cellSize = 128;
        private bool isInit = true;
        /// <summary>
        /// Row-major walkable map with columns × rows entries. If it is null or has any other
        /// length, every cell counts as walkable.
        /// </summary>
        [SerializeField]
        private bool[] walkableFlat;
        /// <summary>
        /// The facing that MoveForward steps along and that UpdateDirection() draws.
        /// </summary>
        public Direction CurrentDirection;
        private bool[,] walkable;
        /// <summary>
        /// Column in x and row in y. Row 0 is the top row on screen because GridToAnchored flips y.
        /// </summary>
        private Vector2Int gridPosition;

        void Awake()
        {
            // Static actions outlive this object, so OnDestroy must remove these handlers again.
            OnUpdateDirection += UpdateDirection;
            OnUpdateColor += UpdateColor;
            walkable = new bool[columns, rows];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    // Example: with 4 columns, the cell at c=2, r=1 reads walkableFlat[6].
                    int flat = r * columns + c;
                    walkable[c, r] = (walkableFlat != null && walkableFlat.Length == columns * rows) ? walkableFlat[flat] : true;
                }
            }
            // The start cell is (0,0), clamped into the grid bounds.
            gridPosition = ClampToGrid(new Vector2Int(0, 0));
            // Placed at once, without the delay and tween that UpdatePosition uses. With 4×4 cells
            // of size 128 this gives (-192, 192), the top-left cell.
            character.rectTransform.anchoredPosition = GridToAnchored(gridPosition);
        }

        bool IsWalkable(Vector2Int p)
        {
            // The bounds test comes first, so walkable is never indexed outside its size.
            return IsInsideGrid(p) && walkable[p.x, p.y];
        }

        // Start is called before the first frame update
        void Start()
        {
            // Step3 begins facing Right; every other step keeps the serialized CurrentDirection.
            if (GP_BrainBlockManager.Instance.enStep == Step.Step3)
            {
                CurrentDirection = Direction.Right;
            }
            // Draws the starting facing after the one-second wait inside UpdateDirection().
            UpdateDirection();
        }

        private void OnDestroy()
        {
            OnUpdateDirection -= UpdateDirection;
            OnUpdateColor -= UpdateColor;
        }

        /// <summary>
        /// Tags are tested in order and the first match wins; Fail, Success and Stopover return at
        /// once.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            //튜토리얼에서 실패 할 때
            if (collision.CompareTag("Fail"))
            {
                // The values 1 and 2 select the failure and success bubbles in
                // GP_Tutorial3.Func_BubbleTextChange.
                GP_Tutorial3.OnTutorialEvent?.Invoke(1);
                return;
            }

            //튜토리얼에서 성공 할 때
            if (collision.CompareTag("Success"))
            {
                GP_Tutorial3.OnTutorialEvent?.Invoke(2);
                return;
            }

            //경유 지점 체크
            if (collision.CompareTag("Stopover"))
            {
                Func_StopoverEnter();
                return;
            }

            //도착지 체크
            if (collision.CompareTag("Destination"))
            {
                // Marks the goal as reached and stops the game. Step4 skips the mission result
                // event.
                GP_BrainBlockManager.Instance.CurrentTag = "Destination";
                GP_BrainBlockManager.Instance.IsGameStart = false;
                if (GP_BrainBlockManager.Instance.enStep != Step.Step4)
                {
                    GP_MainStep.OnMissionResultEvent?.Invoke();
                }
            }
            else if (collision.CompareTag("StartWait"))
            {
                // Passes true on entering a StartWait zone and false on entering an EndWait zone.
                GP_MainStep.OnCrossWalkEvent?.Invoke(true);
            }
            else if (collision.CompareTag("EndWait"))
            {
                GP_MainStep.OnCrossWalkEvent?.Invoke(false);
            }
        }

        private void Func_StopoverEnter()
        {
            GP_MainStep.OnStopoverCheckEvent?.Invoke();
        }

        private void UpdateDirection(Direction dir)
        {
            // The argument is a command, not a facing: Front moves one cell along the current
            // facing, Right and Left rotate a quarter turn, and Back does nothing.
            switch (dir)
            {
                case Direction.Front:
                    MoveForward();
                    break;
                case Direction.Back:
                    break;
                case Direction.Right:
                    TurnRight();
                    break;
                case Direction.Left:
                    TurnLeft();
                    break;
            }
        }

        private void UpdateColor(int colorId)
        {
            SetColor(colorId);
        }

        public void MoveForward()
        {
            // Example: facing Front at (0,0) gives (0,1), which GridToAnchored draws one cell
            // lower on screen.
            Vector2Int dirVec = GetDirectionVector(CurrentDirection);
            Vector2Int newPos = gridPosition + dirVec;

            // A blocked or off-grid step changes nothing and sends no tutorial block check.
            if (IsWalkable(newPos))
            {
                gridPosition = newPos;
                // Fire-and-forget: the new cell is already stored, but the call returns before the
                // sprite moves.
                UpdatePosition();

                //튜토리얼에서 블록 체크
                // The block check always receives Front for a move; the facing stays as it is.
                if (GP_BrainBlockManager.Instance.enStep == Step.Tutorial3)
                {
                    GP_Tutorial3.OnBlockCheckEvent?.Invoke(Direction.Front);
                }
            }
        }

        public void TurnLeft()
        {
            // Example: starting from Front, repeated left turns give Left, then Back, then Right,
            // then Front again.
            CurrentDirection = RotateLeft(CurrentDirection);
            UpdateDirection();

            //튜토리얼에서 블록 체크
            if (GP_BrainBlockManager.Instance.enStep == Step.Tutorial3)
            {
                // Reports the new facing, so the tutorial can tell a left turn from a right turn.
                GP_Tutorial3.OnBlockCheckEvent?.Invoke(CurrentDirection);
            }
        }

        public void TurnRight()
        {
            // Example: starting from Front, repeated right turns give Right, then Back, then Left,
            // then Front.
            CurrentDirection = RotateRight(CurrentDirection);
            UpdateDirection();

            //튜토리얼에서 블록 체크
            if (GP_BrainBlockManager.Instance.enStep == Step.Tutorial3)
            {
                GP_Tutorial3.OnBlockCheckEvent?.Invoke(CurrentDirection);
            }
        }

        /// <summary>
        /// Hides every colour of each eye, then shows colorId; id 0 leaves all hidden. Any other id
        /// must be a valid index into every non-empty eye array, or this throws.
        /// </summary>
        public void SetColor(int colorId)
        {
            if (frontEyeColor.Length > 0)
            {
                foreach (Image image in frontEyeColor)
                {
                    image.gameObject.SetActive(false);
                }
                if (colorId != 0)
                {
                    frontEyeColor[colorId].gameObject.SetActive(true);
                }
            }

            if (leftEyeColor.Length > 0)
            {
                foreach (Image image in leftEyeColor)
                {
                    image.gameObject.SetActive(false);
                }
                if (colorId != 0)
                {
                    leftEyeColor[colorId].gameObject.SetActive(true);
                }
            }

            if (rightEyeColor.Length > 0)
            {
                foreach (Image image in rightEyeColor)
                {
                    image.gameObject.SetActive(false);
                }
                if (colorId != 0)
                {
                    rightEyeColor[colorId].gameObject.SetActive(true);
                }
            }
        }

        async void UpdatePosition()
        {
            // Uses the same mapping as GridToAnchored, computed before the wait so the target
            // matches the cell at call time.
            float mid_c = (columns - 1) / 2.0f;

            float mid_r = (rows - 1) / 2.0f;

            float posX = (gridPosition.x - mid_c) * cellSize;

            float posY = -(gridPosition.y - mid_r) * cellSize;

            // The position is drawn one second after the command. This is async void, so callers
            // neither wait for it nor catch its exceptions.
            await Task.Delay(1000);
            // Unity's overloaded equality reports a destroyed component as null.
            if (this == null)
                return;             //대기 중에 씬을 떠났으면 그리지 않는다

            //걷는 사운드
            GP_SoundManager.Instance.Func_Walk();
            // Tweens to the target anchored position over 1.5 seconds.
            character.rectTransform.DOAnchorPos(new Vector2(posX, posY), 1.5f);
        }

        async void UpdateDirection()
        {
            await Task.Delay(1000);
            if (this == null)
                return;             //대기 중에 씬을 떠났으면 그리지 않는다

            // All eyes are turned off first, so only the eye for the current facing is shown; the
            // back view shows no eye.
            frontEye.SetActive(false);
            leftEye.SetActive(false);
            rightEye.SetActive(false);

            switch (CurrentDirection)
            {
                case Direction.Front:
                    character.sprite = frontCharacter;
                    frontEye.SetActive(true);
                    break;
                case Direction.Back:
                    character.sprite = backCharacter;
                    break;
                case Direction.Right:
                    character.sprite = rightCharacter;
                    rightEye.SetActive(true);
                    break;
                case Direction.Left:
                    character.sprite = leftCharacter;
                    leftEye.SetActive(true);
                    break;
            }
            
            // Resizes the image to the new sprite's own pixel size.
            character.SetNativeSize();
        }

        /// <summary>
        /// Front is +y, which is one row down on screen. Any other value gives zero, which leaves
        /// the cell unchanged.
        /// </summary>
        private Vector2Int GetDirectionVector(Direction direction)
        {
            switch (direction)
            {
                case Direction.Front: return Vector2Int.up;
                case Direction.Back: return Vector2Int.down;
                case Direction.Right: return Vector2Int.right;
                case Direction.Left: return Vector2Int.left;
                default: return Vector2Int.zero;
            }
        }

        Direction RotateLeft(Direction d)
        {
            // Any value outside the four facings is returned unchanged, as in RotateRight.
            return d switch
            {
                Direction.Front => Direction.Left,
                Direction.Left => Direction.Back,
                Direction.Back => Direction.Right,
                Direction.Right => Direction.Front,
                _ => d
            };
        }

        Direction RotateRight(Direction d)
        {
            return d switch
            {
                Direction.Front => Direction.Right,
                Direction.Right => Direction.Back,
                Direction.Back => Direction.Left,
                Direction.Left => Direction.Front,
                _ => d
            };
        }

        bool IsInsideGrid(Vector2Int pos)
        {
            return pos.x >= 0 && pos.x < columns && pos.y >= 0 && pos.y < rows;
        }

        /// <summary>
        /// Mathf.Max keeps the upper bound at 0 or more when columns or rows is 0.
        /// </summary>
        Vector2Int ClampToGrid(Vector2Int p)
        {
            return new Vector2Int(
                Mathf.Clamp(p.x, 0, Mathf.Max(0, columns - 1)),
                Mathf.Clamp(p.y, 0, Mathf.Max(0, rows - 1))
            );
        }

        /// <summary>
        /// Centres the grid on the anchor. With 4 columns mid_c is 1.5, so column 0 maps to (0 -
        /// 1.5) × 128 = -192. y is negated so that higher rows sit lower on screen.
        /// </summary>
        Vector2 GridToAnchored(Vector2Int gp)
        {
            float mid_c = (columns - 1) / 2.0f;
            float mid_r = (rows - 1) / 2.0f;
            float posX = (gp.x - mid_c) * cellSize;
            float posY = -(gp.y - mid_r) * cellSize;
            return new Vector2(posX, posY);
        }
    }
}
