/*
 * Builds and runs a jigsaw-style puzzle over a frozen image of the game screen. Init renders the
 * main camera once into a temporary RenderTexture, shows it as the background and hides the level,
 * then loads a puzzle prefab whose Items children mark the piece shapes. For each item a quad is
 * made that shows the same screen region masked by the item's sprite, and it is handed to a
 * randomly chosen drag button. OnItemInPlace counts placed pieces, shifts the remaining pieces
 * along the buttons and starts the finish sequence after the last one; Fini releases the texture
 * and shows the level again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace galnovex
{
    public class Puzzle : MonoBehaviour
    {
        [SerializeField]
        private float _maxDistanceToItem = 0.2f;

        public float MaxDistanceToItem  { get { return _maxDistanceToItem; } }

        [SerializeField]
        private Renderer _background = null;
        [SerializeField]
        private Transform _puzzleBacks = null;

        [SerializeField]
        private Transform _puzzlePieceTemplate = null;
        [SerializeField]
        private AudioClip[] _audioTakeItem = null;
        [SerializeField]
        private AudioClip[] _audioPutItem = null;
        [SerializeField]
        private AudioClip[] _audioBackItem = null;

        [SerializeField]
        private AudioClip _audioPuzzleFinish = null;

        [SerializeField]
        public Transform[] _itemOnPlaceParticle = null;

        private int _itemToPlace;

        private List<DragPuzzleItem> _activePuzzleButtons;

        private RenderTexture _renderTexture;

        public void Init()
        {
            FreezeScreen();
            InitPuzzleBack();
            InitPuzzles();
        }

        public void Fini()
        {
            UnFreezeScreen();
        }

        public void FreezeScreen()
        {
            // The background quad's height is scaled by the screen aspect so the captured image
            // keeps its proportions; a 1920x1080 screen gives 0.5625.
            float s = (float)Screen.height / Screen.width;
            _renderTexture = RenderTexture.GetTemporary(Screen.width, Screen.height);
            _background.material.mainTexture = _renderTexture;
            Utils.SetScaleY(_background.transform, s * _background.transform.localScale.y);
            Camera camera = Game.SpaceRoot.Camera;
            // Rendering with the target texture set and then clearing it captures a single frame
            // without leaving the camera redirected.
            camera.targetTexture = _renderTexture;
            camera.Render();
            camera.targetTexture = null;
            Game.SpaceRoot.Level.gameObject.SetActive(false);
        }

        public void UnFreezeScreen()
        {
            if (_renderTexture != null)
            {
                RenderTexture.ReleaseTemporary(_renderTexture);
            }

            Game.SpaceRoot.Level.gameObject.SetActive(true);
        }

        private void InitPuzzles()
        {
            Camera camera = Game.SpaceRoot.Camera;
            Camera puzzleCamera = Game.SpaceRoot.PuzzleCamera;

            float y = (float)Screen.height / Screen.width;
            // orthographicSize is half the view height, so dividing it by height/width gives the
            // half width; with size 5 on a 1920x1080 screen that is about 8.89 by 5, so the whole
            // view is 17.78 by 10 world units.
            float cameraHalfWidth = camera.orthographicSize / y;
            float cameraHalfHeight = cameraHalfWidth * y;

            float wholeBlockDistance = cameraHalfWidth * 2.0f;
            float wholeBlockHeight = cameraHalfHeight * 2.0f;

            Transform puzzleButtons = Game.SpaceRoot.IngameMenu.PuzzleItems;
            List<DragPuzzleItem> freeButtons = puzzleButtons.GetComponentsInChildren<DragPuzzleItem>(true).ToList();
            foreach (DragPuzzleItem p in freeButtons)
            {
                p.gameObject.SetActive(false);
            }

            Transform puzzlePack = GetPuzzlePack();
            puzzlePack.parent = puzzleCamera.transform;
            puzzlePack.localPosition = Vector3.zero;
            puzzlePack.gameObject.SetActive(true);

            Transform items = puzzlePack.Find("Items");

            _itemToPlace = items.childCount;
            // Keeps only as many buttons as there are items; with more items than buttons the
            // count to remove is negative and RemoveRange throws.
            freeButtons.RemoveRange(_itemToPlace, freeButtons.Count - _itemToPlace);

            _activePuzzleButtons = freeButtons.ToList();

            foreach (Transform puzzleItem in items)
            {
                SpriteRenderer spriteRenderer = puzzleItem.GetComponent<SpriteRenderer>();
                Transform puzzle = GameObject.Instantiate(_puzzlePieceTemplate);
                puzzle.transform.parent = puzzleCamera.transform;

                float width = spriteRenderer.sprite.rect.width;
                float height = spriteRenderer.sprite.rect.height;

                // The sprite's pixel size divided by its pixels per unit, times the item's world
                // scale, gives the piece's world size; for example, 200 pixels at 100 per unit and
                // a scale of 1.5 gives 3 units.
                float scaleX = width / (spriteRenderer.sprite.pixelsPerUnit) * puzzleItem.lossyScale.x;
                float scaleY = height / (spriteRenderer.sprite.pixelsPerUnit) * puzzleItem.lossyScale.y;

                puzzle.transform.localScale = new Vector3(scaleX, scaleY, 0);

                float startX = camera.transform.position.x - cameraHalfWidth;
                float startY = camera.transform.position.y + cameraHalfHeight;

                // targetX and targetY are the item's top left corner, taking its position as the
                // centre of a piece of the computed size.
                float targetX = puzzleItem.position.x - puzzle.transform.lossyScale.x / 2.0f;
                float targetY = puzzleItem.position.y + puzzle.transform.lossyScale.y / 2.0f;

                Renderer r = puzzle.GetComponent<Renderer>();
                Material material = r.materials[0];
                // The offset and scale map the piece onto its region of the captured screen,
                // measured from the view's top left corner: an item whose left edge is 4.45 units
                // right of the view's left edge, in a view 17.78 units wide, gets an x offset of
                // 0.25.
                Vector2 offset = new Vector2((targetX - startX) / wholeBlockDistance,
                        (startY - targetY) / wholeBlockHeight);
                material.SetTexture("_MainTex", _renderTexture);
                material.SetTextureOffset("_MainTex", offset);

                float ratioX = puzzle.transform.lossyScale.x/wholeBlockDistance;
                float ratioY = puzzle.transform.lossyScale.y/wholeBlockHeight;
                material.SetTextureScale("_MainTex", new Vector2(ratioX, ratioY));

                Texture texture = spriteRenderer.sprite.texture;
                material.SetTexture("_MaskTex", texture);

                // Each item takes a random remaining button, so the order of the buttons doesn't
                // follow the order of the items.
                int rand = UnityEngine.Random.Range(0, freeButtons.Count);
                DragPuzzleItem button = freeButtons[rand];
                freeButtons.RemoveAt(rand);

                Vector2 scaleOverride = new Vector2(1,1);
                PuzzleItem comp = puzzleItem.GetComponent<PuzzleItem>();
                if(comp != null)
                {
                    scaleOverride = comp.scaleKoef;
                }

                button.gameObject.SetActive(true);
                button.InitItem(puzzle, puzzleItem.position, scaleOverride);

                spriteRenderer.gameObject.SetActive(false);
            }
        }

        private void InitPuzzleBack()
        {
            int rand = Random.Range(0, _puzzleBacks.childCount);
            _puzzleBacks.GetChild(rand).gameObject.SetActive(true);
        }

        private Transform GetPuzzlePack()
        {
            bool smallPuzzle = Game.UserPref.Data.smallPuzzle;
            int opencount = Singleton<GiftManager>.Instance.GetOpenedPuzzleCount(smallPuzzle);
            int savedIndex = (!smallPuzzle) ? Game.UserPref.Data.puzzleIndex : Game.UserPref.Data.smallPuzzleIndex;
            // A saved index of 0 picks a random opened puzzle numbered 1 to opencount, since the
            // integer Random.Range excludes its upper bound; any other value loads that puzzle
            // directly, so 3 loads Puzzles/3.
            int index = (savedIndex == 0) ? (Random.Range(0, opencount) + 1) : savedIndex;
            string path = smallPuzzle ? "SmallPuzzles/" : "Puzzles/";
            path += index.ToString();
            Debug.Log("Loading from prefab puzzle - " + path);
            Object resource = Resources.Load(path, typeof(GameObject));
            if (resource == null)
            {
                Debug.LogError("Can't load resource");
            }
            GameObject instance = Object.Instantiate(resource) as GameObject;
            return instance.transform;
        }

        public void OnItemTake(DragPuzzleItem puzzleItem)
        {
            if (_audioTakeItem.Length > 0)
            {
                int rand = UnityEngine.Random.Range(0, _audioTakeItem.Length);
                Game.Sound.Play(_audioTakeItem[rand]);
            }
        }

        public void OnItemInPlace(DragPuzzleItem puzzleItem)
        {
            Transform item = puzzleItem.GetDragged();

            //Spaw Particle Item On Place  
            if (_itemOnPlaceParticle.Length > 0)
            {
                int rand = UnityEngine.Random.Range(0, _itemOnPlaceParticle.Length);
                Instantiate(_itemOnPlaceParticle[rand], item.position, Quaternion.identity);
            }

            if (_audioPutItem.Length > 0)
            {
                int rand = UnityEngine.Random.Range(0, _audioPutItem.Length);
                Game.Play2dSound(_audioPutItem[rand]);
            }

            // Once every item is placed the finish sequence runs; otherwise each button after the
            // placed one passes its item to the button before it.
            _itemToPlace--;

            if (_itemToPlace <= 0)
            {
                StartCoroutine(FinishPuzzle());
            }
            else
            {
                DragPuzzleItem current = puzzleItem;

                _activePuzzleButtons.Sort((p1, p2) => p1._id.CompareTo(p2.Id));

                // The loop uses _id as a list index, so it relies on ids matching positions after
                // the sort; with ids 0 to 3 and button 1 placed, button 1 takes the item of button
                // 2, button 2 takes that of button 3, and button 3 gets null.
                for (int i = puzzleItem._id + 1; i < _activePuzzleButtons.Count; ++i)
                {
                    DragPuzzleItem next = _activePuzzleButtons[i];

                    current.ChangeItem(next);

                    current = next;
                }

                current.ChangeItem(null);
            }
        }

        /// <summary>
        /// Waits half a second, starts a fade and the finish sound, then gives the fade one second
        /// before SpaceRoot ends the puzzle.
        /// </summary>
        IEnumerator FinishPuzzle()
        {
            yield return new WaitForSeconds(0.5f);
            Game.Manager.Preloader.Activate(PreloaderType.Fade);
            Game.Play2dSound(_audioPuzzleFinish);
            yield return new WaitForSeconds(1f);
            Game.SpaceRoot.FinishPuzzle();
        }
    }
}
