/*
 * Spawns rows of horizontal bars, with pickups on some of them, ahead of an upward-moving camera.
 * Each level index reported by the LevelManager gets its own bar style, count, jitter and extras.
 * Initialize must run first: it hooks the manager's final-level event and finds the BarsPrefabs
 * scene object. Start then fills the screen from just below the bottom to five units above the
 * top. After that, Update adds one row above the screen each time the camera has climbed more than
 * the current row spacing. Most level builders rewrite that spacing, so the gap before the next
 * row depends on the last level built.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Levels;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.LevelCreation
{
    [Serializable]
    public class LevelCreator
    {
        /// <summary>
        /// Camera climb, in world units, between rows. Level builders copy one of these into
        /// cameraMoveDistanceToCreateBars, which also sets the row step inside GenerateInitBars.
        /// </summary>
        private const float cameraMoveDistanceToCreateBarsLevel1 = 2f;
        private const float cameraMoveDistanceToCreateBarsDefault = 2.1f;
        private const float cameraMoveDistanceToCreateBarsP1 = 2.3f;
        private const float cameraMoveDistanceToCreateBarsM1 = 1.5f;
        private const float cameraMoveDistanceToCreateBarsMovableLevel = 1.9f;
        /// <summary>
        /// Pickup prefabs set in the inspector. AddEatable picks one at random, so the array needs
        /// at least one entry.
        /// </summary>
        public GameObject[] Eatables;
        /// <summary>
        /// Prefab that AddChest places once, on the final bar.
        /// </summary>
        public GameObject chest;
        /// <summary>
        /// Counts rows built per level index: the first row of a level stores 0 and each later row
        /// adds 1.
        /// </summary>
        private Dictionary<int/*level index*/, int/*level wave counter*/> levelWave = new Dictionary<int, int>();
        /// <summary>
        /// Climb needed before the next row. Initialize sets it to the default, then most level
        /// builders overwrite it on every row.
        /// </summary>
        private float cameraMoveDistanceToCreateBars;
        private LevelManager levelManager;
        /// <summary>
        /// Bar count of the previous row, used to stop two consecutive single-bar rows.
        /// </summary>
        private int prevBarsToCreate;
        /// <summary>
        /// Running total of bars built across all rows. MakeBarsRotatable uses it to pick every
        /// fifth bar.
        /// </summary>
        private int barsCreated;
        /// <summary>
        /// Camera height at which Update last spawned a row; starts at 0.
        /// </summary>
        private float prevCameraPos;
        private BarsPrefabs barsPrefabs;
        /// <summary>
        /// Set by the LevelManager event; it switches level index 9 from its normal rows to the
        /// final bar.
        /// </summary>
        private bool finalLevelPassed;
        /// <summary>
        /// Guards CreateFinalBars so the chest bar is built only once.
        /// </summary>
        private bool finalBarsCreated;

        /// <summary>
        /// Only upward movement counts, because distance is negative while the camera is below the
        /// last spawn height. Example: with spacing 2.1 and prevCameraPos 10, a camera at 12.0 does
        /// nothing, while one at 12.2 spawns a row and moves the mark to 12.2. At most one row is
        /// added per call, however far the camera jumped.
        /// </summary>
        public void Update(float currCameraPos, ScreenBounds screenBounds)
        {
            float distance = currCameraPos - prevCameraPos;
            if (distance > cameraMoveDistanceToCreateBars)
            {
                // The mark is reset to the current position rather than advanced by the spacing,
                // so any climb beyond the threshold is dropped.
                prevCameraPos = currCameraPos;
                CreateBarsAboveCamera(screenBounds);
            }
        }

        private void CreateBarsAboveCamera(ScreenBounds screenBounds)
        {
            // Rows are built five units above the visible top, so they exist before they scroll
            // into view.
            CreateBars(screenBounds.Top + 5f, screenBounds);
        }

        /// <summary>
        /// Must be called before Start or Update, since both reach levelManager and barsPrefabs
        /// through CreateBars.
        /// </summary>
        public void Initialize(LevelManager levelManager)
        {
            cameraMoveDistanceToCreateBars = cameraMoveDistanceToCreateBarsDefault;
            this.levelManager = levelManager;
            levelManager.OnFinalLevelPassed += LevelManager_OnFinalLevelPassed;
            // The scene object name must match exactly: if Find returns null, the GetComponent
            // call throws.
            barsPrefabs = GameObject.Find("BarsPrefabs").GetComponent<BarsPrefabs>();
        }

        private void LevelManager_OnFinalLevelPassed(object sender, EventArgs e)
        {
            finalLevelPassed = true;
        }

        /// <summary>
        /// Fills the screen at startup with rows from two units above the bottom to five above the
        /// top, the height Update later spawns at. The step is read after each CreateBars call, so
        /// the first builder's spacing already applies to the second row. Example: Bottom -5 and
        /// Top 5 at level index 0, which sets spacing 2, give rows at -3, -1, 1, 3, 5, 7 and 9.
        /// </summary>
        private void GenerateInitBars(ScreenBounds screenBounds)
        {
            float yOffset = screenBounds.Bottom + 2f;
            while (yOffset <= screenBounds.Top + 5f)
            {
                CreateBars(yOffset, screenBounds);
                yOffset += cameraMoveDistanceToCreateBars;
            }
        }

        /// <summary>
        /// Picks the row builder for the manager's current level index: index 0 builds level 1, and
        /// so on up to index 8 for level 9.
        /// </summary>
        private void CreateBars(float yOffset, ScreenBounds screenBounds)
        {
            int levelIdx = levelManager.CurrentLevelIdx;
            if (!levelWave.ContainsKey(levelIdx))
            {
                levelWave.Add(levelIdx, 0);
            }
            else
            {
                levelWave[levelIdx]++;
            }

            if(levelIdx == 0)
            {
                CreateBarsLevel1(yOffset, screenBounds);
            }
            else if (levelIdx == 1)
            {
                CreateBarsLevel2(yOffset, screenBounds);
            }
            else if (levelIdx == 2)
            {
                CreateBarsLevel3(yOffset, screenBounds);
            }
            else if (levelIdx == 3)
            {
                CreateBarsLevel4(yOffset, screenBounds);
            }
            else if (levelIdx == 4)
            {
                CreateBarsLevel5(yOffset, screenBounds);
            }
            else if (levelIdx == 5)
            {
                CreateBarsLevel6(yOffset, screenBounds);
            }
            else if (levelIdx == 6)
            {
                CreateBarsLevel7(yOffset, screenBounds);
            }
            else if (levelIdx == 7)
            {
                CreateBarsLevel8(yOffset, screenBounds);
            }
            else if (levelIdx == 8)
            {
                CreateBarsLevel9(yOffset, screenBounds);
            }
            else if (levelIdx == 9 && !finalLevelPassed)
            {
                CreateBarsLevel10(yOffset, screenBounds);
            }
            else
            {
                // Reached for index 9 after the final-level event, and for any index below 0 or
                // above 9.
                CreateFinalBars(yOffset, screenBounds);
            }
        }

        /// <summary>
        /// Builds the opening screen of rows; call it after Initialize.
        /// </summary>
        public void Start(ScreenBounds screenBounds)
        {
            GenerateInitBars(screenBounds);
        }

        /// <summary>
        /// Layout shared by most level builders: the screen is split into equal slots, one per bar,
        /// and each bar gets a random width and a random position that keeps it inside its slot.
        /// Example with Width 10, Left -5 and 2 bars: each slot is 5 wide, and a bar 3 wide leaves
        /// 2 of empty room. For i = 1 its centre falls in [1.5, 3.5], so the bar stays within x 0
        /// to 5.
        /// </summary>
        private void CreateBarsLevel1(float yOffset, ScreenBounds screenBounds)
        {
            // Rows of this level are 2 units apart.
            cameraMoveDistanceToCreateBars = cameraMoveDistanceToCreateBarsLevel1;

            var barPrefab1 = barsPrefabs.GetBar("BarBrick1");

            // Integer Range excludes its upper bound, so a row has 1 to 4 bars.
            int curBarsToCreate = UnityEngine.Random.Range(1, 5);
            // Prevents consecutive single-bar rows: a repeated 1 becomes 2.
            if (curBarsToCreate == 1 && prevBarsToCreate == 1)
            {
                curBarsToCreate = 2;
            }
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var newBar = GameObject.Instantiate(barPrefab1);
                barsCreated++;
                // Width is random from 1 up to 70% of a slot, capped at 40% of the screen. The cap
                // only matters for a single bar: Width 10 allows up to 7, which is capped at 4.
                var barSizeX = (float)Math.Min(screenBounds.Width / 2.5, UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate));
                var emptyRoom = roomWidth - barSizeX;
                // The offset runs from the slot's left edge to that edge plus the unused room;
                // adding half the width gives the centre, so both ends stay inside slot i.
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                // Each bar's height is jittered up to 0.4 above the row height.
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.4f));
                // Width scales the prefab along x. Thickness stays 0.25, which AddEatable and
                // AddChest rely on when placing objects on top.
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);

                // Random.value > 0.75 gives about one bar in four a pickup.
                if (UnityEngine.Random.value > 0.75)
                {
                    AddEatable(newBar);
                }
            }
        }

        /// <summary>
        /// Same layout as level 1, but with rock bars from the textured instantiate, height jitter
        /// up to 0.7, some rotatable bars and a pickup on about a third of bars.
        /// </summary>
        private void CreateBarsLevel2(float yOffset, ScreenBounds screenBounds)
        {
            cameraMoveDistanceToCreateBars = cameraMoveDistanceToCreateBarsDefault;

            var barPrefab = barsPrefabs.GetBar("BarRocks2");

            int curBarsToCreate = UnityEngine.Random.Range(1, 5);
            if (curBarsToCreate == 1 && prevBarsToCreate == 1)
            {
                curBarsToCreate = 2;
            }
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var newBar = BarScript.InstantiateWithRandomTextureScale(barPrefab, 0.2f, 0.5f);
                barsCreated++;
                var barSizeX = (float)Math.Min(screenBounds.Width / 2.5, UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate));
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.7f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);
                // Only some bars become rotatable; MakeBarsRotatable decides which.
                MakeBarsRotatable(curBarsToCreate, newBar);

                if (UnityEngine.Random.value > 0.66)
                {
                    AddEatable(newBar);
                }
            }
        }

        /// <summary>
        /// Eight narrow grass bars per row, every one rotatable and about two thirds carrying a
        /// pickup. Spacing is not set here, so rows keep whatever the previous builder or
        /// Initialize left.
        /// </summary>
        private void CreateBarsLevel3(float yOffset, ScreenBounds screenBounds)
        {
            // The fixed count skips both the 1-to-4 draw and the single-bar check.
            int curBarsToCreate = 8;
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var barPrefab = barsPrefabs.GetBar("BarGrass1");

                var newBar = BarScript.InstantiateWithRandomTextureScale(barPrefab, 0.07f, 0.02f);

                barsCreated++;
                // Unlike the other levels there is no 40% cap; with 8 slots the upper bound is 0.7
                // × Width / 8.
                var barSizeX = UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate);
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.7f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);
                // force = true makes every bar in this level rotatable, whatever the count.
                MakeBarsRotatable(curBarsToCreate, newBar, true);

                if (UnityEngine.Random.value > 0.33)
                {
                    AddEatable(newBar);
                }
            }
        }

        /// <summary>
        /// Dirt bars with the shared layout, rows 2.3 apart.
        /// </summary>
        private void CreateBarsLevel4(float yOffset, ScreenBounds screenBounds)
        {
            cameraMoveDistanceToCreateBars = cameraMoveDistanceToCreateBarsP1;

            int curBarsToCreate = UnityEngine.Random.Range(1, 5);
            if (curBarsToCreate == 1 && prevBarsToCreate == 1)
            {
                curBarsToCreate = 2;
            }
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var barPrefab = barsPrefabs.GetBar("BarDirt1");

                var newBar = BarScript.InstantiateWithRandomTextureScale(barPrefab, 0.05f, 0.2f);
                // textureScale is assigned after InstantiateWithRandomTextureScale returns, so the
                // field ends up holding this draw from [0.01, 0.2].
                newBar.GetComponent<BarScript>().textureScale = UnityEngine.Random.Range(0.01f, 0.2f);
                barsCreated++;
                var barSizeX = (float)Math.Min(screenBounds.Width / 2.5, UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate));
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.7f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);
                MakeBarsRotatable(curBarsToCreate, newBar);

                if (UnityEngine.Random.value > 0.66)
                {
                    AddEatable(newBar);
                }
            }
        }

        /// <summary>
        /// Bark bars as in level 4, but with rows only 1.5 apart, the tightest of the spacing
        /// constants.
        /// </summary>
        private void CreateBarsLevel5(float yOffset, ScreenBounds screenBounds)
        {
            cameraMoveDistanceToCreateBars = cameraMoveDistanceToCreateBarsM1;

            int curBarsToCreate = UnityEngine.Random.Range(1, 5);
            if (curBarsToCreate == 1 && prevBarsToCreate == 1)
            {
                curBarsToCreate = 2;
            }
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var barPrefab = barsPrefabs.GetBar("BarBark1");

                var newBar = BarScript.InstantiateWithRandomTextureScale(barPrefab, 0.02f, 0.1f);
                newBar.GetComponent<BarScript>().textureScale = UnityEngine.Random.Range(0.01f, 0.2f);
                barsCreated++;
                var barSizeX = (float)Math.Min(screenBounds.Width / 2.5, UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate));
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.7f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);
                MakeBarsRotatable(curBarsToCreate, newBar);

                if (UnityEngine.Random.value > 0.66)
                {
                    AddEatable(newBar);
                }
            }
        }

        /// <summary>
        /// A second bark style at the default 2.1 spacing; otherwise the same as level 5.
        /// </summary>
        private void CreateBarsLevel6(float yOffset, ScreenBounds screenBounds)
        {
            cameraMoveDistanceToCreateBars = cameraMoveDistanceToCreateBarsDefault;

            int curBarsToCreate = UnityEngine.Random.Range(1, 5);
            if (curBarsToCreate == 1 && prevBarsToCreate == 1)
            {
                curBarsToCreate = 2;
            }
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var barPrefab = barsPrefabs.GetBar("BarBark2");

                var newBar = BarScript.InstantiateWithRandomTextureScale(barPrefab, 0.03f, 0.1f);
                newBar.GetComponent<BarScript>().textureScale = UnityEngine.Random.Range(0.01f, 0.2f);
                barsCreated++;
                var barSizeX = (float)Math.Min(screenBounds.Width / 2.5, UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate));
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.7f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);
                MakeBarsRotatable(curBarsToCreate, newBar);

                if (UnityEngine.Random.value > 0.66)
                {
                    AddEatable(newBar);
                }
            }
        }

        /// <summary>
        /// Movable glass bars: a plain Instantiate with no texture call or rotation, 0.4 jitter,
        /// pickups on about a quarter of bars and rows 1.9 apart.
        /// </summary>
        private void CreateBarsLevel7(float yOffset, ScreenBounds screenBounds)
        {
            cameraMoveDistanceToCreateBars = cameraMoveDistanceToCreateBarsMovableLevel;

            var barPrefab = barsPrefabs.GetBar("BarGlass1Movable");

            int curBarsToCreate = UnityEngine.Random.Range(1, 5);
            if (curBarsToCreate == 1 && prevBarsToCreate == 1)
            {
                curBarsToCreate = 2;
            }
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var newBar = GameObject.Instantiate(barPrefab);
                barsCreated++;
                var barSizeX = (float)Math.Min(screenBounds.Width / 2.5, UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate));
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.4f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);

                if (UnityEngine.Random.value > 0.75)
                {
                    AddEatable(newBar);
                }
            }
        }

        /// <summary>
        /// Same as level 7 but with metal bars, and every bar gets a pickup.
        /// </summary>
        private void CreateBarsLevel8(float yOffset, ScreenBounds screenBounds)
        {
            cameraMoveDistanceToCreateBars = cameraMoveDistanceToCreateBarsMovableLevel;

            var barPrefab = barsPrefabs.GetBar("BarMetal1aMovable");

            int curBarsToCreate = UnityEngine.Random.Range(1, 5);
            if (curBarsToCreate == 1 && prevBarsToCreate == 1)
            {
                curBarsToCreate = 2;
            }
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var newBar = GameObject.Instantiate(barPrefab);
                barsCreated++;
                var barSizeX = (float)Math.Min(screenBounds.Width / 2.5, UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate));
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.4f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);

                // Unconditional, so each bar in this level carries one pickup.
                AddEatable(newBar);
            }
        }

        /// <summary>
        /// Dirt bars with the shared layout; the spacing stays whatever the previous builder set.
        /// </summary>
        private void CreateBarsLevel9(float yOffset, ScreenBounds screenBounds)
        {
            var barPrefab9 = barsPrefabs.GetBar("BarDirt4");

            int curBarsToCreate = UnityEngine.Random.Range(1, 5);
            if (curBarsToCreate == 1 && prevBarsToCreate == 1)
            {
                curBarsToCreate = 2;
            }
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var newBar = BarScript.InstantiateWithRandomTextureScale(barPrefab9, 0.2f, 0.1f);
                barsCreated++;
                var barSizeX = (float)Math.Min(screenBounds.Width / 2.5, UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate));
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.7f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);
                MakeBarsRotatable(curBarsToCreate, newBar);

                if (UnityEngine.Random.value > 0.66)
                {
                    AddEatable(newBar);
                }
            }
        }

        /// <summary>
        /// Two or three grass bars per row, each carrying one to five pickups. Spacing is inherited
        /// from the previous builder.
        /// </summary>
        private void CreateBarsLevel10(float yOffset, ScreenBounds screenBounds)
        {
            var barPrefab10 = barsPrefabs.GetBar("BarGrass2");

            // Range(2, 4) yields 2 or 3, so a single-bar row cannot occur and no repeat check is
            // needed.
            int curBarsToCreate = UnityEngine.Random.Range(2, 4);
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var newBar = BarScript.InstantiateWithRandomTextureScale(barPrefab10, 0.1f, 0.04f);
                barsCreated++;
                var barSizeX = (float)Math.Min(screenBounds.Width / 2.5, UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate));
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.4f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);
                
                // Range(1, 6) gives 1 to 5 pickups, each at its own random x along the bar.
                for (int j = 0, max = UnityEngine.Random.Range(1, 6); j < max; j++)
                {
                    AddEatable(newBar);
                }
            }
        }

        /// <summary>
        /// Public variant that takes the level index directly and picks the prefab with GetBarAtIdx
        /// instead of by name. It leaves levelWave and the spacing untouched. It draws 2 to 4 bars
        /// per row, applies no width cap, jitters height up to 0.7 and gives about 15% of bars a
        /// pickup.
        /// </summary>
        public void CreateBars(float yOffset, ScreenBounds screenBounds, int levelIdx)
        {
            int curBarsToCreate = UnityEngine.Random.Range(2, 5);
            if (curBarsToCreate == 1 && prevBarsToCreate == 2)
            {
                curBarsToCreate = 2;
            }
            prevBarsToCreate = curBarsToCreate;
            float roomWidth = screenBounds.Width / curBarsToCreate;

            for (int i = 0; i < curBarsToCreate; i++)
            {
                var newBar = GameObject.Instantiate(barsPrefabs.GetBarAtIdx(levelIdx));
                barsCreated++;
                var barSizeX = UnityEngine.Random.Range(1f, screenBounds.Width * 0.7f / curBarsToCreate);
                var emptyRoom = roomWidth - barSizeX;
                var xpos = screenBounds.Left + barSizeX / 2 + UnityEngine.Random.Range(i * roomWidth, i * roomWidth + emptyRoom);
                newBar.transform.position = new UnityEngine.Vector3(xpos, UnityEngine.Random.Range(yOffset, yOffset + 0.7f));
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);
                MakeBarsRotatable(curBarsToCreate, newBar);

                if (UnityEngine.Random.value > 0.85)
                {
                    AddEatable(newBar);
                }
            }
        }
        /// <summary>
        /// Builds the closing bar: a grass bar a third of the screen wide, centred at x = 0 and one
        /// unit above the row height, with the chest on it. Every later call returns at once, so
        /// once this runs, further rows build nothing.
        /// </summary>
        private void CreateFinalBars(float yOffset, ScreenBounds screenBounds)
        {
            if (finalBarsCreated)
            {
                return;
            }

            finalBarsCreated = true;
            var barPrefab = barsPrefabs.GetBar("BarGrass2");

            {
                var newBar = BarScript.InstantiateWithRandomTextureScale(barPrefab, 0.2f, 0.03f);
                barsCreated++;
                var barSizeX = screenBounds.Width / 3;
                var xpos = 0f; 
                newBar.transform.position = new UnityEngine.Vector3(xpos, yOffset + 1);
                newBar.transform.localScale = new UnityEngine.Vector3(barSizeX, 0.25f, 0.25f);

                AddChest(newBar);
            }
        }

        /// <summary>
        /// Makes a bar able to spin: position and the X and Y rotations are frozen, leaving only
        /// rotation about Z, in the x-y plane the bars are laid out in. Because &amp;&amp; binds
        /// tighter than ||, force wins outright. Otherwise a bar qualifies when barsCreated,
        /// already counted for it, is a multiple of 5 and its row has more than one bar. Example:
        /// the 10th bar in a 3-bar row rotates, but the 15th in a single-bar row does not. The
        /// prefab needs a Rigidbody.
        /// </summary>
        private void MakeBarsRotatable(int barsToCreate, GameObject newBar, bool force = false)
        {
            if ( force || (barsCreated % 5) == 0 && barsToCreate > 1)
            {
                Rigidbody rb = newBar.GetComponent<Rigidbody>();
                rb.mass = 4;
                rb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
            }
        }

        /// <summary>
        /// Drops one random pickup on top of a bar at a random x along its width. Eatables must not
        /// be empty: Range(0, 0) returns 0, and indexing an empty array throws.
        /// </summary>
        private void AddEatable(GameObject bar)
        {
            var barPos = bar.transform.position;
            var barSize = bar.transform.localScale;

            var obj = GameObject.Instantiate(Eatables[UnityEngine.Random.Range(0, Eatables.Length)]);

            // The two half-heights add one full bar height above the bar's centre, plus 0.2
            // clearance; with thickness 0.25 the pickup sits 0.45 above the centre.
            barPos.y = barPos.y + barSize.y / 2 + barSize.y / 2 + 0.2f;
            // x can be anywhere between the bar's two ends.
            barPos.x = barPos.x + UnityEngine.Random.Range(-barSize.x / 2, barSize.x / 2);
            obj.transform.position = barPos;
        }

        /// <summary>
        /// Puts the chest one bar height (0.25) above the bar's centre at x = 0, matching
        /// CreateFinalBars, which also centres the bar at x = 0.
        /// </summary>
        private void AddChest(GameObject bar)
        {
            var barPos = bar.transform.position;
            var barSize = bar.transform.localScale;

            var obj = GameObject.Instantiate(chest);

            barPos.y = barPos.y + barSize.y / 2 + barSize.y / 2;
            barPos.x = 0;
            obj.transform.position = barPos;
        }
    }
}
