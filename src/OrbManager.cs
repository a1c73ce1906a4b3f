/*
 * Spawns, animates and collects pickup orbs during a run. Each orb kind is an OrbClass that holds
 * a pool, a spawn timer and readiness rules, and GemOrbClass extends it to lay gems out in chains
 * or predefined groups. Init builds every pool once and subscribes to session events, and
 * OnLevelLoaded resets the groups and turns on isSpawning two seconds later. While spawning,
 * FixedUpdate drives the gem timer and places one queued gem per physics step; once a small gem
 * chain sets gem.spawned and the player passes it, SpawnOrb rolls a weighted power-up. ProcessOrbs
 * then scales, attracts and picks up visible orbs each step, and PickUpOrb applies score,
 * statistics and each type's effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrbManager : MonoBehaviour, IInitializable
{
    /// <summary>
    /// Power-up kinds set in the Inspector; SpawnOrb chooses among them by dart range and PickUpOrb
    /// switches on the type collected.
    /// </summary>
    public OrbClass heart;
    public OrbClass shield;
    public OrbClass speedUp;
    public OrbClass armor;
    public OrbClass magnet;
    public OrbClass token;
    /// <summary>
    /// Unlike the other kinds, this one is driven directly from FixedUpdate and lays out several
    /// gems per spawn.
    /// </summary>
    public GemOrbClass gem;
    /// <summary>
    /// Sampled by ProcessOrbs with a proximity value from 0 (squared distance 10) up to 1 (on the
    /// player).
    /// </summary>
    public AnimationCurve pickUpCurve;
    /// <summary>
    /// Every orb kind, gem first; built in Init and walked by UpdateSpawnRate, SpawnOrRetry and
    /// ProcessOrbs.
    /// </summary>
    private OrbClass[] orbGroups;
    /// <summary>
    /// Raised once the pools exist so a later Init does not rebuild them; also gates ProcessOrbs
    /// and the resets in OnLevelLoaded.
    /// </summary>
    private bool spawned;
    /// <summary>
    /// Kind recorded by the last SpawnOrb pick, used to avoid choosing the same kind twice in a
    /// row.
    /// </summary>
    private OrbClass lastSpawned;
    /// <summary>
    /// Copied from the player on each level load and used by ProcessOrbs only while isMagnetActive
    /// is true.
    /// </summary>
    private float magnetRadius;
    private float magnetForce;

    /// <summary>
    /// Set by the delayed Spawn after a level load and cleared on player death; gates the gem work
    /// in FixedUpdate.
    /// </summary>
    public bool isSpawning { get; set; }
    public bool isMagnetActive { get; set; }
    /// <summary>
    /// Recomputed every ProcessOrbs step: true if any rendered gem was visible to the camera during
    /// that step.
    /// </summary>
    public bool isGemsInView { get; set; }
    public Collider2D[] raycast { get; set; }

    /// <summary>
    /// Must run before anything reads orbGroups: it builds that array, creates each pool through
    /// InitSpawner, which also records the default delays SetSpawnRate needs, and only then calls
    /// UpdateSpawnRate. Both level start and continue route to OnLevelLoaded.
    /// </summary>
    public void Init() {
        raycast = new Collider2D[5];
        Game.onSessionDidStart += OnLevelLoaded;
        Game.onContinue += OnLevelLoaded;
        orbGroups = new OrbClass[] { gem, heart, shield, speedUp, armor, magnet, token };
        if (!spawned) {
            foreach (OrbClass orbClass in orbGroups) {
                orbClass.InitSpawner(transform);
            }
            spawned = true;
        }
        Game.onPlayerDead += () => {
            isSpawning = false;
        };
        UpdateSpawnRate();
    }

    /// <summary>
    /// Accepts a dart only in the 12-wide band starting at chance, e.g. chance 40 takes darts 40 to
    /// 51, and then only if the orb is ready and was not the previous spawn.
    /// </summary>
    private bool TrySpawn(int dart, int chance, OrbClass orb) {
        if (dart >= chance && dart < chance + 12 && orb.IsReadyToSpawn()) {
            if (lastSpawned == orb) {
                return false;
            }
            orb.SpawnSingle();
            lastSpawned = orb;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The retry rerolls through SpawnOrb with chance 1, so the probability gate is not applied
    /// again; that reroll may land on the same kind and come back here.
    /// </summary>
    private void SpawnOrRetry(OrbClass orb) {
        if (lastSpawned == orb) {
            // The same orb never spawns twice in a row: retry only while another one is ready.
            foreach (OrbClass other in orbGroups) {
                if (other != gem && other != orb && other.IsReadyToSpawn()) {
                    SpawnOrb(1f);
                    return;
                }
            }
            return;
        }
        orb.SpawnSingle();
        lastSpawned = orb;
    }

    /// <summary>
    /// Handles one spawn opportunity. Nothing spawns during a speed-up, a knock-down or after
    /// death, and otherwise only with probability chance; for example, 0.35 lets about 35 of 100
    /// calls through. The dart then picks a kind by range: 0-19 token, 20-34 magnet, 35-49
    /// speed-up, 50-64 shield, 65-79 armor, 80-99 heart.
    /// </summary>
    private void SpawnOrb(float chance) {
        if (Game.Player.controller.speedUpEnabled || Game.Player.knockedDown || Game.Player.dead) {
            return;
        }
        if (UnityEngine.Random.value >= chance) {
            return;
        }
        int dart = UnityEngine.Random.Range(0, 100);
        if (dart < 20 && token.IsReadyToSpawn()) {
            SpawnOrRetry(token);
        } else if (dart >= 20 && dart < 35 && magnet.IsReadyToSpawn()) {
            SpawnOrRetry(magnet);
        } else if (dart >= 35 && dart < 50 && speedUp.IsReadyToSpawn()) {
            SpawnOrRetry(speedUp);
        } else if (dart >= 50 && dart < 65 && shield.IsReadyToSpawn()) {
            SpawnOrRetry(shield);
        } else if (dart >= 65 && dart < 80 && armor.IsReadyToSpawn()) {
            // Armor and heart are placed directly, so unlike the kinds above they skip the repeat
            // check and can follow themselves.
            armor.SpawnSingle();
            lastSpawned = armor;
        } else if (dart >= 80 && heart.IsReadyToSpawn()) {
            heart.SpawnSingle();
            lastSpawned = heart;
        } else {
            // Reached whenever the kind for this dart is not ready, e.g. a dart of 85 at full
            // health; the new roll is independent of the old one.
            SpawnOrb(1f);
        }
    }

    /// <summary>
    /// gem.Update places the next gem of any layout in progress, then gem.WaitForSpawn advances the
    /// gem timer (Time.deltaTime inside FixedUpdate is the fixed step) and starts a new layout when
    /// due.
    /// </summary>
    private void FixedUpdate() {
        if (isSpawning) {
            gem.Update();
            gem.WaitForSpawn();
            // gem.spawned is raised only by a small obstacle-stage chain, so this gives at most
            // one 35% power-up roll per chain once the player is over a unit above its last gem;
            // clearing the flag stops a roll every step.
            if (gem.HasPastLastGem() && gem.spawned) {
                SpawnOrb(0.35f);
                gem.spawned = false;
            }
        }
        // Orb movement and pickup keep running after spawning stops, e.g. after death, as long as
        // the game is playing and unpaused.
        if (spawned && Game.isPlaying && !Game.paused) {
            ProcessOrbs();
        }
    }

    public void IncreaseCrystalSpawnRate(float rate) {
    }

    /// <summary>
    /// The shared effects run first for every type: the player's hook, particles, counters, sound
    /// and score, which is the booster's scoreAmount or 1000 when the orb has no booster. For every
    /// type but gems, a pickup while the player is dead still laughs and gets the shared effects
    /// but returns before the type's own counters and effect.
    /// </summary>
    public void PickUpOrb(Orb orb) {
        Player player = Game.Player;
        player.PickUpOrb(orb);
        // Replaced with the stored skill level for the booster types; gem, heart, armor and token
        // leave it at 1 unused.
        int skillLevel = 1;
        Game.runStats.dontPickOrbsTask.Reset();
        Game.ParticleManager.Emit(ParticleManager.ParticleType.Gem, 3, orb.cachedTransform.localPosition);
        Game.runStats.orbsPickedUp++;
        Game.playerStats.totalOrbsPickedUp++;
        Game.SoundManager.Play(orb.pickUpSound);
        Game.Player.AddScore(orb.booster ? orb.booster.scoreAmount : 1000);
        if (orb.type != Orb.OrbType.Gem) {
            GooglePlayServices.IncrementAchievement("YOUR_ACHIEVEMENT_ID", 1);
        }
        switch (orb.type) {
            case Orb.OrbType.Gem:
                Game.Player.PickUpGem(orb as Gem);
                break;
            case Orb.OrbType.Heart:
                Game.Player.Laugh();
                if (Game.Player.dead) {
                    return;
                }
                player.health++;
                Game.runStats.healthPickedUp++;
                Game.playerStats.totalHeartsPickedUp++;
                break;
            case Orb.OrbType.Shield:
                Game.Player.Laugh();
                if (Game.Player.dead) {
                    return;
                }
                Game.playerStats.totalShieldsPickedUp++;
                skillLevel = Game.playerStats.GetSkillLevel(Orb.OrbType.Shield);
                Game.runStats.shieldsPickedUp++;
                // The callback given to Activate clears the player's immortality and the
                // controller's shield flag; every booster here receives 1.5f as its last argument.
                orb.booster.Activate(player.playerTransform, skillLevel, () => {
                    Game.Player.immortal = false;
                    player.controller.shieldEnabled = false;
                }, 1.5f);
                break;
            case Orb.OrbType.SpeedUp:
                Game.Player.Laugh();
                if (Game.Player.dead) {
                    return;
                }
                Game.runStats.speedUpsPickedUp++;
                Game.playerStats.totalSpeedUpsPickedUp++;
                skillLevel = Game.playerStats.GetSkillLevel(Orb.OrbType.SpeedUp);
                orb.booster.Activate(player.playerTransform, skillLevel, () => { }, 1.5f);
                // While the stage stays GemsOnly, shield and speed-up orbs report not ready in
                // IsReadyToSpawn, and GemOrbClass.Spawn lays out predefined groups.
                Game.Enviroment.ForceStage(EnviromentManager.Stage.GemsOnly);
                break;
            case Orb.OrbType.Armor:
                Game.Player.Laugh();
                if (Game.Player.dead) {
                    return;
                }
                Game.runStats.armorPickedUp++;
                Game.playerStats.totalArmorPickedUp++;
                player.armor++;
                break;
            case Orb.OrbType.Magnet:
                Game.Player.Laugh();
                if (Game.Player.dead) {
                    return;
                }
                Game.runStats.magnetsPickedUp++;
                Game.playerStats.totalMagnetsPickedUp++;
                skillLevel = Game.playerStats.GetSkillLevel(Orb.OrbType.Magnet);
                orb.booster.Activate(player.playerTransform, skillLevel, () => { }, 1.5f);
                break;
            case Orb.OrbType.Token:
                Game.Player.Laugh();
                if (Game.Player.dead) {
                    return;
                }
                Game.playerStats.tokens++;
                Game.playerStats.totalTokensCollected++;
                Game.runStats.tokens++;
                break;
        }
    }

    /// <summary>
    /// Recomputes each group's delay range from its recorded defaults and the player's skill level
    /// for that orb type.
    /// </summary>
    public void UpdateSpawnRate() {
        for (int i = 0; i < orbGroups.Length; i++) {
            orbGroups[i].SetSpawnRate();
        }
    }

    /// <summary>
    /// Visits every rendered orb of every group once per physics step. Visible orbs turn their
    /// colliders off and are handled by squared distance to the player instead: under 10 they are
    /// scaled along pickUpCurve, under 5 they are picked and set back to unit scale, and inside the
    /// attract radius they are pulled in. Off-screen orbs above the player get colliders back, and
    /// those more than 50 units off vertically and not above are marked unrendered, which drops
    /// them from this loop.
    /// </summary>
    private void ProcessOrbs() {
        Vector3 playerPosition = Game.Player.position3;
        CameraMovement cameraMovement = CameraMovement.Instance;
        Vector3 camPosition = cameraMovement.camTransform.localPosition;
        Vector3 defaultScale = new Vector3(1, 1, 1);
        float passiveForce = Game.Player.passiveMagnetForce;
        // An active magnet adds its force to triple the passive force, e.g. magnet 4 and passive 1
        // give 7; without it only the passive force applies.
        float force = isMagnetActive ? magnetForce + passiveForce * 3 : passiveForce;
        isGemsInView = false;
        // This radius is compared against squared distance below, so a radius of 25 attracts orbs
        // within 5 units.
        float attractRadius = isMagnetActive ? magnetRadius + Game.Player.passiveMagnetRadius : Game.Player.passiveMagnetRadius;
        for (int i = 0; i < orbGroups.Length; i++) {
            foreach (Orb orb in orbGroups[i].orbPool) {
                if (!orb.isRendered) {
                    continue;
                }
                Vector3 orbPosition = orb.cachedTransform.localPosition;
                if (cameraMovement.IsVisible(orbPosition, camPosition, 3)) {
                    if (orb.type == Orb.OrbType.Gem) {
                        isGemsInView = true;
                    }
                    orb.SetColliderActive(false);
                    float sqrDistance = (orbPosition - playerPosition).sqrMagnitude;
                    if (sqrDistance < 10) {
                        // Example: a squared distance of 7.5 samples the curve at 0.25, and 2.5
                        // samples it at 0.75.
                        float scale = pickUpCurve.Evaluate(1 - sqrDistance / 10);
                        orb.cachedTransform.localScale = new Vector3(scale, scale, scale);
                    }
                    if (sqrDistance < 5) {
                        orb.Pick();
                        orb.cachedTransform.localScale = defaultScale;
                    }
                    if ((isMagnetActive || passiveForce > 0) && attractRadius > sqrDistance) {
                        // The Lerp step grows as the orb nears: with a fixed step of 0.02 and
                        // force 7, squared distance 20 moves it 0.07 of the gap and squared
                        // distance 7 moves it 0.2; Lerp clamps steps above 1 onto the player.
                        orb.cachedTransform.localPosition = Vector3.Lerp(orbPosition, playerPosition, Time.fixedDeltaTime * force / (sqrDistance * 0.1f));
                    }
                } else if (orbPosition.y > playerPosition.y) {
                    orb.SetColliderActive(true);
                } else if (Mathf.Abs(orbPosition.y - playerPosition.y) > 50) {
                    orb.isRendered = false;
                }
            }
        }
    }

    /// <summary>
    /// CancelInvoke drops a Spawn still pending from an earlier load, so each load leaves a single
    /// two-second delay. Spawn is invoked by its string name, so renaming that method breaks this
    /// call.
    /// </summary>
    private void OnLevelLoaded() {
        magnetRadius = Game.Player.magnetRadius;
        magnetForce = Game.Player.magnetForce;
        isMagnetActive = false;
        if (spawned) {
            gameObject.SetActive(true);
            CancelInvoke();
            foreach (OrbClass orbClass in orbGroups) {
                orbClass.Reset();
            }
            Invoke("Spawn", 2f);
        }
    }

    private void Spawn() {
        isSpawning = true;
    }

    /// <summary>
    /// One orb kind: a pool of orb instances built from a prefab, the timer that decides when the
    /// next one appears, and the readiness rules checked by both the manager and WaitForSpawn.
    /// </summary>
    [System.Serializable]
    public class OrbClass
    {
        [SerializeField]
        protected string _name;
        [SerializeField]
        protected Orb _prefab;
        [SerializeField]
        protected int _poolSize;
        [SerializeField]
        protected float _spawnRadius = 100;
        [SerializeField]
        private Booster _booster;
        public float minDelay = 5;
        public float maxDelay = 15;
        protected Pool<Transform> _pool;
        private Collider2D[] raycast;
        public virtual Pool<Transform> pool
        {
            get
            {
                return _pool;
            }
        }
        public virtual Orb.OrbType currentType
        {
            get
            {
                return _prefab.type;
            }
        }
        /// <summary>
        /// Shared by every OrbClass instance; each base Reset adds 10, so groups reset one after
        /// another get first delays staggered by 10 seconds, and nothing here lowers it.
        /// </summary>
        private static int queque;
        /// <summary>
        /// timer counts up in WaitForSpawn; a spawn is due once it reaches spawnTime, which is
        /// rolled between minDelay and maxDelay.
        /// </summary>
        protected float timer = 0;
        protected float spawnTime;

        /// <summary>
        /// Position of the last orb placed; SpawnSingle skips any spot within 20 units of it and
        /// LastSpawnIsFarEnough measures from it.
        /// </summary>
        public Vector2 lastSpawnedOrbPosition;
        /// <summary>
        /// When true, a due spawn blocked by IsReadyToSpawn restarts the whole delay instead of
        /// retrying on each later call.
        /// </summary>
        public bool resetTimerIfConditionIsNoMet = false;

        /// <summary>
        /// The booster copy is attached to the prefab before the pool is built from that prefab.
        /// The orb array is filled from pool.objects by index, so the pool must hold at least
        /// _poolSize objects. The first delay is rolled from the Inspector values.
        /// </summary>
        public virtual void InitSpawner(Transform parent) {
            raycast = new Collider2D[5];
            defMinDelay = minDelay;
            defMaxDelay = maxDelay;
            if(_prefab) {
                if(_booster) {
                    _prefab.booster = Instantiate(_booster);
                    _prefab.booster.Init();
                }
                _pool = new Pool<Transform>(_prefab.gameObject, _poolSize, parent);
            }
            _orbPool = new Orb[_poolSize];
            for(int i = 0; i < _poolSize; i++) {
                Orb orb = pool.objects[i].GetComponent<Orb>();
                orb.Init();
                orbPool[i] = orb;
            }
            spawnTime = UnityEngine.Random.Range(minDelay, maxDelay);
        }
        /// <summary>
        /// Each skill level takes two off both delay bounds, e.g. defaults 5 and 15 at level 2
        /// become 1 and 11.
        /// </summary>
        public void SetSpawnRate() {
            var level = Game.playerStats.GetSkillLevel(_prefab.type);
            minDelay = defMinDelay - (level * 2);
            maxDelay = defMaxDelay - (level * 2);
        }
        protected Orb[] _orbPool;
        public Orb[] orbPool {get{return _orbPool;}}
        private float defMinDelay;
        private float defMaxDelay;
        /// <summary>
        /// Heart and armor need room below the player's maximum, shield and speed-up are held back
        /// in the GemsOnly stage (shield also while one is active), magnet while a magnet is
        /// active, and token is always ready; any other type, gems included unless overridden,
        /// gives false.
        /// </summary>
        public virtual bool IsReadyToSpawn() {
            switch (_prefab.type) {
                case Orb.OrbType.Heart:
                    return Game.Player.health < Game.Player.maxHealth;
                case Orb.OrbType.Armor:
                    return Game.Player.armor < Game.Player.maxArmor;
                case Orb.OrbType.Shield:
                    return !Game.Player.controller.shieldEnabled
                        && Game.Enviroment.stage != EnviromentManager.Stage.GemsOnly;
                case Orb.OrbType.SpeedUp:
                    return Game.Enviroment.stage != EnviromentManager.Stage.GemsOnly;
                case Orb.OrbType.Magnet:
                    return !Game.OrbManager.isMagnetActive;
                case Orb.OrbType.Token:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// True when the player is more than 20 units above the last spawn, e.g. 25 qualifies, or
        /// more than 50 units to either side.
        /// </summary>
        public virtual bool LastSpawnIsFarEnough() {
            Vector2 p = Game.Player.position2;
            return p.y - lastSpawnedOrbPosition.y > 20 || Mathf.Abs(p.x - lastSpawnedOrbPosition.x) > 50;
        }
        /// <summary>
        /// Hides all pooled orbs, rolls a first delay plus the shared stagger, and takes the
        /// player's position as the last spawn, so both distance checks measure from the restart
        /// point.
        /// </summary>
        public virtual void Reset() {
            _pool.ResetRenderers();
            spawnTime = UnityEngine.Random.Range(minDelay, maxDelay) + queque;
            queque += 10;
            lastSpawnedOrbPosition = Game.Player.position2;
            timer = 0;
        }
        private Vector2 lastSpawn = new Vector2();
        /// <summary>
        /// Once due, a spawn needs the kind ready, the last spawn far enough, and the player
        /// strictly above the lastGemPos shared by all groups. If the kind is ready but a position
        /// check fails, the timer stays past spawnTime and the checks repeat on every call.
        /// </summary>
        public void WaitForSpawn() {  
            timer += Time.deltaTime;
            if (timer >= spawnTime)
            {
                if (IsReadyToSpawn() ) {
                    if(LastSpawnIsFarEnough()) {
                        if (Game.Player.position2.y - GemOrbClass.lastGemPos.y > 0f) {
                            Spawn();
                        }
                    }
                } else if (resetTimerIfConditionIsNoMet)
                {
                    timer = 0;
                }
            }
        }
        /// <summary>
        /// Aims five units above the top of the orthographic view, e.g. size 10 puts it 15 units
        /// above the camera centre. Nothing is placed within 20 units of the last spawn, though
        /// SpawnOrb still records the kind as lastSpawned. Otherwise the point moves up a unit
        /// while any collider lies within radius 2, giving up after about 100 steps at the last
        /// point tried.
        /// </summary>
        public void SpawnSingle() {
            Vector2 playerDir = Game.Player.direction;
            Vector2 pos = (Vector2)Game.CameraMovement.camTransform.position + (Vector2.up * (Game.CameraMovement.cam.orthographicSize + 5));

            int guard = 0;
            if(Vector2.Distance(lastSpawnedOrbPosition, pos) > 20) {
                while(Physics2D.OverlapCircleNonAlloc(pos, 2, raycast) > 0) {
                    pos += Vector2.up;
                    guard++;
                    if(guard > 100 ){
                        Debug.Log($"{"ORB MANA"}");
                        break;
                    }
                }
                lastSpawnedOrbPosition = pos;
                lastSpawn = pos;
                pool.PickRenderer(pos);
            }
        }
        /// <summary>
        /// Called by WaitForSpawn when due; the delay is rerolled and the timer restarted even when
        /// SpawnSingle places nothing.
        /// </summary>
        public virtual void Spawn() {
            spawnTime = UnityEngine.Random.Range(minDelay, maxDelay);
            timer = 0;
            SpawnSingle();
        }
        public virtual void SwitchStage(EnviromentManager.Stage stage) {

        }
    }    
    /// <summary>
    /// Instead of one pool this holds several GemKind pools; Spawn computes a whole layout, and
    /// Update then places its gems one per call.
    /// </summary>
    [System.Serializable]
    public class GemOrbClass : OrbClass {
        public const float SPAWN_RATE = 0.02f;
        public static readonly List<SpawnSequence> sequences = new List<SpawnSequence>() {
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.25f),
                new Circle(0.38f),
                new Circle(0.32f),
                new Circle(0.44f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.32f),
                new Circle(0.16f),
                new Line(0.18f),
                new Circle(0.3f),
                new Circle(0.38f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Circle(0.13f),
                new Line(0.63f),
                new Circle(0.234f),
                new Line(1.504f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.122f),
                new Circle(0.308f),
                new Circle(0.462f),
                new Circle(0.354f),
                new Circle(0.272f),
                new Circle(0.344f),
                new Circle(0.488f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.053f),
                new Circle(0.109f),
                new Circle(0.287f),
                new Circle(0.221f),
                new Circle(0.142f),
                new Line(0.01f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.08f),
                new Circle(0.164f),
                new Circle(0.282f),
                new Line(0.186f),
                new Circle(0.298f),
                new Circle(0.284f),
                new Circle(0.298f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.208f),
                new Circle(0.275f),
                new Circle(0.548f),
                new Circle(0.529f),
                new Circle(0.324f),
                new Line(0.472f)
            })
        };
        public static readonly List<SpawnSequence> tunnelSequences = new List<SpawnSequence>() {
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.25f),
                new Circle(0.38f),
                new Line(0.32f),
                new Circle(0.44f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.32f),
                new Circle(0.26f),
                new Line(0.28f),
                new Circle(0.3f),
                new Line(0.38f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.23f),
                new Circle(0.63f),
                new Line(0.234f)
            })
        };
        public static readonly List<SpawnSequence> smallSequences = new List<SpawnSequence>() {
             new SpawnSequence(new SpawnVariant[] {
                new Line(0.25f),
                new Circle(0.38f),
                new Line(0.32f),
                new Circle(0.44f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.32f),
                new Circle(0.26f),
                new Line(0.28f),
                new Circle(0.3f),
                new Line(0.38f)
            }),
            new SpawnSequence(new SpawnVariant[] {
                new Line(0.23f),
                new Circle(0.63f),
                new Line(0.234f)
            })
        };
        /// <summary>
        /// True while a layout is being placed; Spawn returns early during that time and Update
        /// clears it after the last gem.
        /// </summary>
        public bool isSpawning = false;
        /// <summary>
        /// Number of gems in the current layout, static like lastGemPos.
        /// </summary>
        public static int currentSpawnedGroupCount { get; private set; }
        /// <summary>
        /// One gem variety with its own pool; chance is the acceptance percentage used by
        /// SpawnNext, and IsReady compares the player's combo with the gem's level.
        /// </summary>
        [System.Serializable]
        public class GemKind {
            public string name;
            [SerializeField]
            private Gem gem;
            public int chance;
            [SerializeField]
            private int poolSize;
            private Pool<Transform> _pool;
            public Pool<Transform> pool {get{ return _pool;}}
            private int spawned;
            /// <summary>
            /// Each pooled gem gets a random rotation about the z axis once, when the pool is
            /// built.
            /// </summary>
            public void Init(Transform parent) {
                _pool = new Pool<Transform>(gem.gameObject, poolSize, parent);
                for (int i = 0; i < _pool.transforms.Length; i++) {
                    _pool.transforms[i].eulerAngles = new Vector3(0,0,UnityEngine.Random.Range(0,360));
                }
            }
            public int GetPoolSize() {
                return poolSize;
            }
            public void Reset() {
                spawned = 0;
                pool.ResetRenderers();
            }
            public bool IsReady() {
                return Game.Player.combo >= gem.level;
            }
            public void Spawn(Vector2 pos) {
                Transform t = pool.PickRenderer(pos);
                t.localScale = new Vector3(1,1,1);
                spawned++;
            }
        }
        public GemKind[] _gems;
        /// <summary>
        /// Minimum distance from lastGemPos that IsReadyToSpawn requires before the next layout.
        /// </summary>
        private float gap;
        /// <summary>
        /// Static and read by every OrbClass in WaitForSpawn; written by Reset and by
        /// SpawnSmallChain.
        /// </summary>
        public static Vector2 lastGemPos {get; set;}
        protected Spawner spawner;
        /// <summary>
        /// Raised when a small obstacle-stage chain is laid out; cleared by the manager's
        /// FixedUpdate after its power-up roll.
        /// </summary>
        public bool spawned { get; set; }
        /// <summary>
        /// Gems are ready unless the player is dead or slowing down, and only once the player is
        /// more than gap units from lastGemPos.
        /// </summary>
        public override bool IsReadyToSpawn() {
            return !Game.Player.dead && !Game.Player.controller.isSlowingDown && Vector2.Distance(lastGemPos, Game.Player.position2) > gap;
        }
        private float timeSinceLastSpawn;
        private List<int> readyToSpawnIndexes;
        /// <summary>
        /// isGroup selects where Update reads positions: group offsets added to playerPos when
        /// true, the spawner's computed positions when false.
        /// </summary>
        private bool isGroup;
        private Vector3 playerPos;
        private List<ObjectGroup.Instance.SpawnedObject> group;
        /// <summary>
        /// Flattens the orbs of all kinds into one array in kind order, e.g. kinds of 5 and 3 fill
        /// indices 0 to 4 then 5 to 7, so ProcessOrbs treats them as one group. The spawner is
        /// sized for the combined total.
        /// </summary>
        public override void InitSpawner(Transform parent) {
            int totalPoolSize = 0;
            for (int i = 0; i < _gems.Length; i++) {
                _gems[i].Init(parent);
                totalPoolSize += _gems[i].GetPoolSize();
            }
            readyToSpawnIndexes = new List<int>(_gems.Length);
            spawner = new Spawner(10, 10, totalPoolSize);
            _orbPool = new Orb[totalPoolSize];
            int ind = 0;
            for (int i = 0; i < _gems.Length; i++) {
                GemOrbClass.GemKind gem = _gems[i];
                for (int j = 0; j < gem.GetPoolSize(); j++) {
                    Orb orb = gem.pool.objects[j].GetComponent<Orb>();
                    orb.Init();
                    _orbPool[ind++] = orb;
                }
            } 
            spawnTime = UnityEngine.Random.Range(minDelay, maxDelay);
            isSpawning = false;
            timeSinceLastSpawn = 0;
            Game.Enviroment.onStageChange += SwitchStage;
        }

        /// <summary>
        /// Moves lastSpawnedOrbPosition and the shared lastGemPos to the player so every group
        /// measures from the restart point; queque is left untouched.
        /// </summary>
        public override void Reset() {
            spawner.Reset();
            spawnTime = UnityEngine.Random.Range(minDelay, maxDelay);
            lastSpawnedOrbPosition = Game.Player.position2;
            lastGemPos = lastSpawnedOrbPosition;
            timer = 0;
            for (int i = 0; i < _gems.Length; i++) {
                _gems[i].Reset();
            }
            isSpawning = false;
            longChainsSpawned = 0;
        }
        /// <summary>
        /// Chooses a layout for the current stage and lets Update place it from index 0. In
        /// Obstacles a speed-up cancels the spawn before isSpawning is set; every other path sets
        /// it.
        /// </summary>
        public override void Spawn()
        {
            if (isSpawning) {
                return;
            }
            // Integer overload of Random.Range, so gap is a whole number from 10 to 39.
            gap = UnityEngine.Random.Range(10, 40);
            isGroup = false;
            var stage = Game.Enviroment.stage;
            spawningSmallChain = false;
            switch (stage) {
                case EnviromentManager.Stage.Obstacles:
                    if(Game.Player.controller.speedUpEnabled) {
                        return;
                    }
                    SpawnSmallChain();
                    spawningSmallChain = true;
                    spawned = true;
                    break;
                case EnviromentManager.Stage.GemsOnly:
                    SpawnGroups();
                    break;
                case EnviromentManager.Stage.GemCurves:
                    SpawnLongChain();
                    break;
                default:
                    break;
            }
            
            isSpawning = true;
            timeSinceLastSpawn = 0;
            currentIndex = 0;
        }
        /// <summary>
        /// Long chains laid out since the last Reset or entry into GemCurves.
        /// </summary>
        private int longChainsSpawned = 0;
        /// <summary>
        /// The second call in a GemCurves stage forces Obstacles and clears the count instead of
        /// spawning. The chain starts camSize.y above the player on the orbit radius, with a random
        /// 5 to 7 passed to GetSimmetricSequence; a symmetry factor of 0.25 gives a start angle of
        /// -90 - 45 = -135. Its end goes to lastSpawnedOrbPosition, not lastGemPos.
        /// </summary>
        public void SpawnLongChain() {
            if(longChainsSpawned >= 1) {
                Game.Enviroment.ForceStage(EnviromentManager.Stage.Obstacles);
                longChainsSpawned = 0;
                return;
            }
            playerPos = Game.Player.position2;
            Vector3 at = playerPos + new Vector3(0, CameraMovement.camSize.y);
            spawner.Density = 110;
            spawner.BreakChain();
            spawner.SetRadius(Game.Player.controller.orbitRadius);
            float simmetryFactor = UnityEngine.Random.Range(0.1f, 0.4f);
            float startAngle = -90 - 180 * simmetryFactor;
            int count = 0;
            spawner.SpawnGroup(at, startAngle, Spawner.GetSimmetricSequence(UnityEngine.Random.Range(5,8), simmetryFactor), ref count);
            // Update places exactly this many gems, so the clamp bounds the layout at 1 to 100.
            currentSpawnedGroupCount = Mathf.Clamp(count, 1, 100);
            longChainsSpawned++;
            if (count > 0) {
                lastSpawnedOrbPosition = spawner.GetPosition(currentSpawnedGroupCount - 1);
            }
        }
        /// <summary>
        /// True once the player is more than one unit above the last gem, e.g. 1.5 units up.
        /// </summary>
        public bool HasPastLastGem() {
            return Game.Player.position2.y - lastGemPos.y > 1f;
        }
        /// <summary>
        /// Called once per manager FixedUpdate step: each call places the next gem, and the call
        /// after the last clears isSpawning so Spawn can start another layout.
        /// </summary>
        public void Update() {
            if (isSpawning) {
                if(currentIndex < currentSpawnedGroupCount) {
                    Vector3 pos = isGroup ? playerPos + group[currentIndex].position : spawner.GetPosition(currentIndex);
                    SpawnNext(pos);
                    currentIndex++;
                    timeSinceLastSpawn = 0;
                } else {
                    isSpawning = false;
                }
            }
        }
        private bool spawningSmallChain = false;
        /// <summary>
        /// Built like the long chain but with a count of 1 to 3, a symmetry factor up to 0.35 and
        /// at most 50 gems; its last position becomes lastGemPos, which gates HasPastLastGem, gem
        /// readiness and every group's WaitForSpawn.
        /// </summary>
        private void SpawnSmallChain() {
            playerPos = Game.Player.position2;
            Vector3 at = playerPos + new Vector3(0, CameraMovement.camSize.y);
            spawner.BreakChain();
            spawner.Density = 110;
            float radius = Game.Player.controller.orbitRadius;
            spawner.SetRadius(radius);
            int chains = UnityEngine.Random.Range(1,4);
            float simmetryFactor = UnityEngine.Random.Range(0.1f, 0.35f);
            float startAngle = -90 - 180 * simmetryFactor;
            int count = 0;
            spawner.SpawnGroup(at, startAngle, Spawner.GetSimmetricSequence(chains, simmetryFactor), ref count);
            currentSpawnedGroupCount = Mathf.Clamp(count, 1, 50);
            if (count > 0) {
                lastGemPos = spawner.GetPosition(currentSpawnedGroupCount - 1);
            }
        }
        private int currentIndex;

        /// <summary>
        /// Entering GemCurves clears the long chain count so the stage gets a fresh long chain.
        /// </summary>
        public override void SwitchStage(EnviromentManager.Stage stage) {
            base.SwitchStage(stage);
            
            if(stage == EnviromentManager.Stage.GemCurves) {
                longChainsSpawned = 0;
            }
        }

        /// <summary>
        /// Kinds are ready when the player's combo reaches their level; a ready index is drawn
        /// through Random() and kept if a roll of 0 to 99 is at most its chance, so chance 30
        /// passes 31 times in 100. After 20 failed draws kind 0 is used regardless of readiness.
        /// </summary>
        private void SpawnNext(Vector2 pos) {
            readyToSpawnIndexes.Clear();
            for (int i = 0; i < _gems.Length; i++) {
                if(_gems[i].IsReady()) {
                    readyToSpawnIndexes.Add(i);
                }
            }
            GemKind fromReady = _gems[readyToSpawnIndexes.Random()];
            int guard = 0;
            while(true) {
                guard++;
                if(guard> 20) {
                    Debug.Log($"{guard}");
                    fromReady = _gems[0];
                    fromReady.Spawn(pos);
                    break;
                }
                if(UnityEngine.Random.Range(0, 100) <= fromReady.chance) {
                    fromReady.Spawn(pos);
                    break;
                }
                fromReady = _gems[readyToSpawnIndexes.Random()];
            }
        }
        /// <summary>
        /// The first instance of a group from the spawn manager supplies offsets that Update adds
        /// to playerPos. The anchor lies up to 3 units to either side of the player, raised by the
        /// orthographic size plus camSize.y.
        /// </summary>
        private void SpawnGroups() {
            int id = 0;
            playerPos = Game.Player.position2 + new Vector2(UnityEngine.Random.Range(-3,3f), CameraMovement.Instance.cam.orthographicSize);
            if (id == 0) {
                isGroup = true;
                group = Game.spawnManager.spawnGroups.Random().instances[0].spawned;
                currentSpawnedGroupCount = group.Count;
                playerPos.y += CameraMovement.camSize.y;
                lastSpawnedOrbPosition = playerPos;
            }
        }
    }
}
