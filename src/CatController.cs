/*
 * Reads one-finger swipes each frame and turns them into lane changes, jumps and slides for a
 * runner hero. It then moves the hero by hand on each fixed update inside a coroutine that applies
 * its own gravity, lane steering and forward speed. The movement and score coroutines run only
 * while the gameplay state is running, and GameOver stops every coroutine before the hit or fall
 * coroutine starts. Trigger contacts are dispatched by tag to obstacle, enemy and pickup handlers
 * that check the god mode, shield, invulnerability and skill flags. Every 10 units forward it
 * requests more lanes, and past 60 units it shifts itself and the world back. Gameplay and effects
 * are reached through the listener, so SetListener must be called before the first Update.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Player controller for a three-lane runner. Physics is integrated by hand inside coroutines
/// stepped on fixed updates rather than by a Rigidbody, and STATE_RUNNING on the current gameplay
/// is treated as the only running state.
/// </summary>
public class CatController : MonoBehaviour {
    #region Constants
    public const int STATE_RUN = 0;
    public const int STATE_JUMP = 1;
    public const int STATE_SLIDE = 2;
    public const int STATE_DIED = 3;
    /// <summary>
    /// Lane x positions. Moving left or right adds POS_LEFT or POS_RIGHT to position, so one step
    /// from the middle lands on -1.5 or 1.5, and a second step the same way is refused.
    /// </summary>
    public const float POS_LEFT = -1.5f;
    public const float POS_MID = 0f;
    public const float POS_RIGHT = 1.5f;
    /// <summary>
    /// Animator state names passed to Animator.Play; they must match state names in the hero's
    /// animator controller.
    /// </summary>
    private const string HERO_JUMP = "ClipJump";
    private const string HERO_SLIDE = "ClipSlide";
    private const string HERO_DEAD = "ClipDeath";
    private const string HERO_LEFT = "ClipLeft";
    private const string HERO_RIGHT = "ClipRight";
    public const string HERO_RUN = "ClipRun";

    /// <summary>
    /// Animator trigger parameter names. A lane trigger is reset before the opposite one is set, so
    /// a pending left move and a pending right move are never queued together.
    /// </summary>
    private const string TRIGGER_RUN = "GoRun";
    private const string TRIGGER_DIE = "GoDie";
    private const string TRIGGER_SLIDE = "UseSlide";
    private const string TRIGGER_GOLEFT = "GoLeft";
    private const string TRIGGER_GORIGHT = "GoRight";
    #endregion
    #region Fields
    /// <summary>
    /// With GodMode set, obstacles and enemies never end the run, and dropping below ground with
    /// nothing under the hero is handled as a landing.
    /// </summary>
    public bool               GodMode;
    public bool               isPlayerInputDisabled;
    public bool               UnableToUseSkill;
    /// <summary>
    /// BobSkill also blocks obstacle and enemy hits, but it is tested after UseShield, so a shield
    /// is still used up while it is set.
    /// </summary>
    public bool               BobSkill;
    public CharacterMeshes    meshes;
    /// <summary>
    /// Forward speed in units per second; IncreaseSpeed raises it slowly up to maxSpeed.
    /// </summary>
    private float             movementSpeed;
    /// <summary>
    /// Vertical speed in units per second, positive upward.
    /// </summary>
    private float             verticalVelocity;
    private float             horizontalVelocity;
    /// <summary>
    /// Lane steering gain: horizontal velocity equals the remaining x offset times this value, so
    /// 1.5 units off gives 15 units per second.
    /// </summary>
    private float             switchLaneSpeed                     = 10f;
    public float              animationSpeed                      = 1f;
    public float              jumpHeight                          = 1.5f;
    public float              gravity                             = 10f;
    public float              jumpSpeed                           = 5f;
    public float              controlSlideDistance                = 5f;
    public float              maxSpeed                            = 34f;
    /// <summary>
    /// Target lane x the hero is steered toward: -1.5, 0 or 1.5.
    /// </summary>
    public float              position;
    /// <summary>
    /// Once local z passes this value, the hero and the world are shifted back by it.
    /// </summary>
    public const float        resetDistance                       = 60f;
    /// <summary>
    /// The z at which the next AddMoreLanes request fires; it advances in steps of 10.
    /// </summary>
    private float             nextLaneLoad                        = 10f;
    /// <summary>
    /// Remaining forward distance of the current slide; above zero at ground height means the hero
    /// is sliding.
    /// </summary>
    private float             slideDistance;
    private bool              isGrounded;
    /// <summary>
    /// Minimum swipe length in screen pixels along the dominant axis.
    /// </summary>
    private float             inputMinimalDistance                = 80f;
    private bool              invulToEnemy;
    private bool              killEnemy;
    public Animator           anim;
    private IHeroSkillCtrl    heroSkillControl;
    private Vector3           moveDirection;
    private DelActiveSkill    activeSkill;
    private SkillData         skillData;
    private GameplayListener  listener;
    /// <summary>
    /// Jump and slide metrics recorded when a jump or slide starts.
    /// </summary>
    private float             highestPoint;
    private float             airTime;
    private float             slideDistanceRec;
    private float             slideDuration;
    public delegate bool      DelActiveSkill(CatController control);
    /// <summary>
    /// Screen point where the current touch started.
    /// </summary>
    private Vector2           mousePos;
    private Vector2           movementPos;
    /// <summary>
    /// inputRegistered stays true from touch start until one swipe is acted on, so each touch
    /// yields at most one action; heldDown tracks whether a touch is in progress.
    /// </summary>
    private bool              inputRegistered;
    private bool              heldDown;
    #endregion
    private void Update() {
        SwipeControl();
    }
    private void SwipeControl() {
        // Swipes are ignored unless gameplay is running and player input is enabled.
        if (GetCurrentGameplay().STATE == Gameplay.STATE_RUNNING && !isPlayerInputDisabled) {
            if (InputHeld()) {
                // The first frame of a touch records the start point. Later frames test the drag,
                // so a swipe fires as soon as it is long enough, without waiting for release.
                if (!heldDown) {
                    inputRegistered = true;
                    heldDown        = true;
                    mousePos        = GetInputPosition();
                } else if (inputRegistered && heldDown) {
                    CheckSwipeInput();
                }
            } else if (InputRemoved() && heldDown) {
                heldDown = false;
                if (inputRegistered) {
                    CheckSwipeInput();
                }
                ResetInput();
            }
        }
    }
    
    private Vector2 GetInputPosition() {
        // Touch presence comes from touchCount, but position comes from Input.mousePosition, which
        // Unity by default maps to the first touch.
        return Input.mousePosition;
    }
    private bool InputHeld() {
        return Input.touchCount > 0;
    }
    private bool InputRemoved() {
        return Input.touchCount == 0;
    }

    public void SetInvulToEnemy(bool isInvul) {
        invulToEnemy = isInvul;
    }
    public void SetKillEnemy(bool killEnemy) {
        this.killEnemy = killEnemy;
    }
    private void CheckSwipeInput() {
        // Drag vector from the touch start. For example, (120, 30) is horizontal, and 120 > 80
        // gives a right move.
        movementPos = GetInputPosition() - mousePos;
        // Horizontal wins only when strictly larger; a tie goes to the vertical check.
        if (Mathf.Abs(movementPos.x) > Mathf.Abs(movementPos.y)) {
            CheckHorizontalInput();
        } else if (Mathf.Abs(movementPos.y) > inputMinimalDistance) {
            CheckVerticalInput();
        }
    }
    private void CheckHorizontalInput() {
        if (Mathf.Abs(movementPos.x) > inputMinimalDistance) {
            if (movementPos.x > 0) {
                InputMoveRight();
            } else {
                InputMoveLeft();
            }
            // Clearing inputRegistered stops a still-held touch from producing further moves.
            ResetInput();
        }
    }
    private void CheckVerticalInput() {
        if (Mathf.Abs(movementPos.y) > inputMinimalDistance) {
            if (movementPos.y > 0) {
                InputJump();
            } else if (movementPos.y < 0 && !IsSliding()) {
                InputSlide();
            }
            ResetInput();
        }
    }
    /// <summary>
    /// heldDown is left as is, so a touch that is still down stays consumed until it is released.
    /// </summary>
    public void ResetInput() {
        inputRegistered = false;
        mousePos = Vector2.zero;
        movementPos = Vector2.zero;
    }
    public void SetHeldDownFalse() {
        heldDown = false;
    }

    /// <summary>
    /// Keyboard equivalents of the swipe actions, plus Space for the skill button, under the same
    /// running and input-enabled guard.
    /// </summary>
    private void DebuggingKeyboardController() {
        if (GetCurrentGameplay().STATE == Gameplay.STATE_RUNNING && !isPlayerInputDisabled) {
            if (Input.GetKeyDown(KeyCode.UpArrow)) {
                InputJump();
            } else if (Input.GetKeyDown(KeyCode.DownArrow) && !IsSliding()) {
                InputSlide();
            } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                InputMoveLeft();
            } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
                InputMoveRight();
            } else if (Input.GetKeyDown(KeyCode.Space)) {
                GetCurrentGameplay().OnSkillUseClicked();
            }
        }
    }
    public void InputJump() {
        // A jump needs exactly ground height and ground under the ray. Clearing slideDistance
        // cancels any slide in progress.
        if (transform.localPosition.y == 0 && isGrounded) {
            slideDistance = 0;
            JumpMetric();
            AnimateJump();
            // Launch speed is three quarters of jumpSpeed, 3.75 with defaults; ApplyGravity also
            // stops the rise at jumpHeight.
            verticalVelocity = jumpSpeed * 0.75f;
        }
    }
    public void InputMoveLeft() {
        // Adding -1.5 takes 1.5 to 0 and 0 to -1.5; at -1.5 this guard refuses the move.
        if (position != POS_LEFT) {
            anim.ResetTrigger(TRIGGER_GORIGHT);
            position += POS_LEFT;
            // While sliding, the lane animation is skipped so the slide clip keeps playing, but
            // the target lane still changes.
            if (!IsSliding()) {
                anim.SetTrigger(TRIGGER_GOLEFT);
            }
            GetFX().HeroLeft();
        }
    }
    public void InputMoveRight() {
        if (position != POS_RIGHT) {
            anim.ResetTrigger(TRIGGER_GOLEFT);
            position += POS_RIGHT;
            if (!IsSliding()) {
                anim.SetTrigger(TRIGGER_GORIGHT);
            }
            GetFX().HeroRight();
        }
    }
    public void InputSlide() {
        // Sliding in mid-air first forces a fast drop. slideDistance is set now, but IsSliding
        // stays false until y is exactly 0.
        SlideSetMetric();
        InputForceDown();
        slideDistance = controlSlideDistance;
        anim.ResetTrigger(TRIGGER_RUN);
        anim.SetTrigger(TRIGGER_SLIDE);
        GetFX().Sliding();
    }
    public void SetActiveSkill(SkillData skillData) {
        this.skillData = skillData;
        // HeroSkills maps the skill data to a delegate; if that is null, OnActiveSkillActivated
        // returns false.
        activeSkill = HeroSkills.GetHeroSkill(skillData);
    }
    public SkillData GetHeroSkill() {
        return skillData;
    }
    public bool OnActiveSkillActivated() {
        if (activeSkill != null) {
            return activeSkill(this);
        }
        return false;
    }
    public void SetListener(GameplayListener listen) {
        listener = listen;
    }
    public void StartRunning() {
        // Stopping coroutines first prevents a second movement or score loop from running
        // alongside the new ones.
        StopAllCoroutines();
        anim.SetBool("IsJumping", false);
        anim.Play(HERO_RUN);
        StartCoroutine(CatRun());
        StartCoroutine(ScoreUpdater());
        GetFX().ShowRunFx();
    }
    public void Restart() {
        ResetInput();
        ResetAnimation();
        heldDown            = false;
        killEnemy           = false;
        invulToEnemy        = false;
        UnableToUseSkill    = false;
        // Resets the hero to the world origin and the lane counter to its first threshold. No
        // coroutine is started here, so StartRunning is what sets the hero moving again.
        transform.position  = Vector3.zero;
        nextLaneLoad        = 10;
        horizontalVelocity  = 0;
        position            = 0;

        if (heroSkillControl != null) {
            heroSkillControl.Normalize();
        }
    }
    private void Awake() {
        // The skill controller is looked up on the same GameObject; when absent, every skill call
        // below does nothing.
        if (heroSkillControl == null) {
            heroSkillControl = GetComponent<IHeroSkillCtrl>();
        }
    }
    private void ResetAnimation() {
        anim.ResetTrigger(TRIGGER_RUN);
        anim.ResetTrigger(TRIGGER_SLIDE);
    }
    
    public float GetCatPosition() {
        // Forward progress is local z, which drops by 60 on each position reset.
        return transform.localPosition.z;
    }
    public void ResetPosition() {
        transform.position -= new Vector3(0, 0, resetDistance);
    }
    public void SetMovementSpeed(float speed) {
        movementSpeed = speed;
    }
    /// <summary>
    /// Multiply and Divide change speed directly; IncreaseSpeed still clamps it to maxSpeed on
    /// later steps.
    /// </summary>
    public void MultiplyMovementSpeed(float multiplier) {
        movementSpeed *= multiplier;
    }
    public void DivideMovementSpeed(float divider) {
        movementSpeed /= divider;
    }
    public void SetVerticalVelocity(float yVelocity) {
        verticalVelocity = yVelocity;
    }
    public void ResetVerticalPosition() {
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }

    #region CORoutine
    IEnumerator CatRun() {
        anim.speed = animationSpeed;
        // Waits for the running state; the loop then ends by itself once the state changes.
        yield return new WaitUntil(() => GetCurrentGameplay().STATE == Gameplay.STATE_RUNNING);
        GetFX().StartFollowHero();
        while (GetCurrentGameplay().STATE == Gameplay.STATE_RUNNING) {
            // Waiting for the fixed update first puts each move on the physics step, where
            // Time.deltaTime reports the fixed step.
            yield return new WaitForFixedUpdate();
            MoveCatPosition();
            AddMoreLanes();
            CheckResetPosition();
            // moveDirection.z is already scaled by deltaTime, so the distance added is this step's
            // forward travel.
            listener.AddDistance(moveDirection.z);
        }
    }
    IEnumerator ScoreUpdater() {
        yield return new WaitUntil(() => GetCurrentGameplay().STATE == Gameplay.STATE_RUNNING);
        // Score is refreshed every 0.05 s, about 20 times per second, while running.
        while (GetCurrentGameplay().STATE == Gameplay.STATE_RUNNING) {
            listener.UpdateScore();
            yield return new WaitForSeconds(.05f);
        }
    }
    IEnumerator CatFalloffCliff() {
        anim.ResetTrigger("Landing");
        UnableToUseSkill = true;
        // Skill use is locked and the shield is removed before the fall.
        UnsetSkillReady();
        SingletonMonoBehaviour<Gameplay>.Instance.ShieldOff();
        GetFX().FallingCliff();
        // The hero falls under gravity only, with no forward motion, until y reaches -3; the
        // game-over state is set 0.8 s later.
        while (transform.position.y > -3) {
            verticalVelocity -= gravity * Time.deltaTime;
            moveDirection = new Vector3(0, verticalVelocity, 0) * Time.deltaTime;
            transform.position += moveDirection;
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(.8f);
        SetGameOverState();
    }
    /// <summary>
    ///     Bounce back when hit an obstacle
    /// </summary>
    /// <param name="gameOver"> Should the game over state be set afterwards? </param>
    public IEnumerator CatHitObstacle(bool gameOver) {
        anim.Play(HERO_DEAD);
        anim.ResetTrigger(TRIGGER_RUN);
        UnableToUseSkill = true;
        // Remaining backward push. Each step subtracts 5 times deltaTime, so the push lasts about
        // 0.2 s.
        float knockBack = 1f;
        GetFX().HeroHitObstacle();
        // Loops until the push is spent and the hero is back at ground height; dipping below
        // ground clamps y to 0 and ends the push at once.
        while (knockBack > 0f || transform.position.y > 0) {
            ApplyGravity();
            moveDirection = new Vector3(0f, verticalVelocity, -5f) * Time.deltaTime;
            if (transform.position.y < 0) {
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                knockBack = 0f;
            }
            if (knockBack <= 0) {
                moveDirection.z = 0;
            }
            transform.position += moveDirection;
            knockBack += moveDirection.z;
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(1.2f);
        if (gameOver) {
            SetGameOverState();
        }
    }
    #endregion
    #region COLLISION_HANDLER
    private void OnTriggerEnter(Collider other) {
        // The handler is chosen by the collider's tag; other tags are ignored.
        switch (other.tag) {
            case "Obstacle"     : OnHitObstacle(other.gameObject);          break;
            case "Slideable"    : OnHitSlideableObstacle(other.gameObject); break;
            case "Coin"         : OnCollectCoin(other.gameObject);          break;
            case "ManaOrb"      : OnCollectManaOrb(other.gameObject);       break;
            // Enemy tags expect an EnemyInfo component on the collided object.
            case "EnemyNormal"  : OnHitEnemy            (other.GetComponent<EnemyInfo>()); break;
            case "EnemySlideable": OnHitSlideableEnemy  (other.GetComponent<EnemyInfo>()); break;
        }
    }
    private void OnHitObstacle(GameObject obs) {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.hit_obstacle);
        // The obstacle is removed and its hit effect spawned even when the hit is absorbed.
        RemoveObstacleOnHit(obs);
        // With short-circuit evaluation, god mode skips the shield entirely. Otherwise UseShield
        // runs before BobSkill is checked, so a shield is spent even when BobSkill would have
        // saved the hero.
        if (!GodMode && !listener.UseShield() && !BobSkill) {
            HitObstacle();
        }
    }
    private void RemoveObstacleOnHit(GameObject obs) {
        GetFX().CreateObstacleHitFx(obs.transform.position);
        obs.GetComponentInChildren<ObstacleInfo>().CleanObstacle();
    }
    private void OnHitSlideableObstacle(GameObject obs) {
        // A slideable obstacle is passed only while sliding at ground height.
        if (!IsSliding() || transform.position.y > 0) {
            OnHitObstacle(obs);
        }
    }
    private void OnCollectCoin(GameObject other) {
        listener.PickupCoin();
    }
    private void OnCollectManaOrb(GameObject other) {
        listener.PickupMana();
    }
    private void OnHitSlideableEnemy(EnemyInfo enemy) {
        if (!IsSliding()) {
            OnHitEnemy(enemy);
        }
    }
    private void OnHitEnemy(EnemyInfo enemy) {
        // The shield is consulted before invulToEnemy. When the hit is absorbed, the enemy dies
        // only with GodMode or killEnemy set; otherwise the hero passes through it.
        if (!GodMode && !listener.UseShield() && !invulToEnemy && !BobSkill) {
            HitObstacle();
        }else if (GodMode || killEnemy) {
            enemy.OnKilled();
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.hit_enemy);
    }
    #endregion

    public bool IsSliding() {
        // Compares height with exactly 0; the landing and cliff clamps are what put y back to
        // exactly 0.
        return slideDistance > 0 && transform.position.y == 0;
    }
    private void HitObstacle() {
        // Clamps to ground height before the bounce coroutine, whose loop also runs while y > 0.
        if (transform.position.y < 0f) {
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        }
        UnableToUseSkill = true;
        // GameOver stops all coroutines, so the bounce coroutine has to be started after it.
        GameOver();
        StartCoroutine(CatHitObstacle(true));
    }
    private void MoveCatPosition() {
        // Order per step: slide countdown, vertical velocity, lane velocity, speed gain, then the
        // move, then the cliff check on the new position.
        CheckSliding();
        ApplyGravity();
        SwitchLane();
        IncreaseSpeed(.00005f);
        moveDirection = new Vector3(horizontalVelocity, verticalVelocity, movementSpeed);
        moveDirection *= Time.deltaTime;
        transform.position += moveDirection;
        CheckFallingCliff();
    }
    private void IncreaseSpeed(float spd) {
        // Speed is left unchanged when exactly 15 or 0. Otherwise it grows 0.00005 per fixed step,
        // about 0.0025 per second at Unity's default 0.02 s step, until maxSpeed.
        if (movementSpeed == 15f || movementSpeed == 0) {
            return;
        }
        movementSpeed += spd;
        if (movementSpeed > maxSpeed) {
            movementSpeed = maxSpeed;
        }
    }
    private void CheckSliding() {
        if (IsSliding()) {
            // Counts down distance travelled, not time: a 5-unit slide at speed 10 lasts 0.5 s,
            // and reaching 0 sets the run trigger.
            slideDistance -= Time.deltaTime * movementSpeed;
            if (slideDistance <= 0) {
                anim.SetTrigger(TRIGGER_RUN);
                SlideMetric();
            }
        }
    }
    private void SwitchLane() {
        if (transform.localPosition.x != position) {
            // Proportional steering: speed shrinks as the hero nears the lane and becomes 0 only
            // when x equals the target exactly.
            horizontalVelocity = (position - transform.localPosition.x) * switchLaneSpeed;
        }else {
            horizontalVelocity = 0;
        }
    }
    private void InputForceDown() {
        if (transform.position.y > 0) {
            // Downward speed of twice gravity, -20 with defaults.
            verticalVelocity = 2f * -gravity;
        }
    }
    public void AnimateJump() {
        anim.Play(HERO_JUMP);
        anim.SetBool("IsJumping", true);
        anim.ResetTrigger("Landing");
        GetFX().Jump();
    }
    void ApplyGravity()  {
        RaycastGround();
        if (transform.position.y > highestPoint) {
            highestPoint = transform.position.y;
        }
        // Caps the jump: rising stops at jumpHeight, 1.5 by default, and gravity then pulls the
        // hero down.
        if (transform.position.y >= jumpHeight && verticalVelocity > 0) {
            verticalVelocity = 0;
        }
        // Airborne or with no ground below, the hero accelerates downward by gravity times
        // deltaTime. Landing needs ground, non-positive height and downward speed.
        if (transform.localPosition.y > 0 || !isGrounded) {
            verticalVelocity -= gravity * Time.deltaTime;
        } else if (transform.localPosition.y <= 0 && verticalVelocity < 0 && isGrounded) {
            OnHeroLanding();
        }
        if (GodMode) {
            // In god mode, a drop with no ground under it stops at height 0 instead of continuing.
            if (transform.position.y <= 0 && verticalVelocity < 0 && !isGrounded) {
                verticalVelocity = 0;
                var pos = transform.position;
                pos.y = 0;
                transform.position = pos;
            }
        }
    }
    void OnHeroLanding() {
        DebugJumpMetric();
        verticalVelocity = 0;
        anim.SetTrigger("Landing");
        anim.SetBool("IsJumping", false);
    }
    void JumpMetric() {
        // Records the jump start time and resets the peak, so highestPoint tracks only this jump.
        airTime = Time.timeSinceLevelLoad;
        highestPoint = 0;
    }
    void SlideSetMetric() {
        slideDistanceRec = GetCurrentGameplay().GetTotalDistance();
        slideDuration = Time.timeSinceLevelLoad;
    }
    void SlideMetric() {
    }
    void DebugJumpMetric() {
    }
    void AddMoreLanes() {
        // Each 10 units of z requests more lanes, at 10, 20 and so on up to the reset at 60.
        if (transform.position.z > nextLaneLoad) {
            nextLaneLoad += 10;
            GetCurrentGameplay().AddMoreLanes();
        }        
    }
    void CheckResetPosition() {
        // Past 60, the hero moves back 60 and the lane counter restarts at 10, while the gameplay
        // lanes and pooled items shift to match.
        if (transform.localPosition.z > resetDistance) {
            nextLaneLoad = 10;
            ResetPosition();
            GetCurrentGameplay().ResetLanePosition();
            SingletonMonoBehaviour<WorldObjectPool>.Instance.UpdateActiveItemPosition();
        }
    }
    void CheckFallingCliff() {
        // Below ground: with ground under the ray, height snaps to 0; without it the run ends in a
        // cliff fall, except in god mode, where the hero lands.
        if (transform.localPosition.y < 0) {
            if (isGrounded) {
                transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
            } else if (!GodMode) {
                GameOver();
                StartCoroutine(CatFalloffCliff());
            } else if (GodMode) {
                OnHeroLanding();
            }
        }
    }
    private void RaycastGround() {
        // The ray starts 0.1 above the hero and reaches 1 unit down, so ground up to 0.9 below the
        // hero counts.
        isGrounded = Physics.Raycast(transform.localPosition + new Vector3(0, .1f, 0), Vector3.down, 1f);
    }
    void GameOver() {
        // Ends skill casting, cancels any slide, stops every coroutine including movement and
        // score, notifies gameplay, and restores animator speed to 1.
        if (heroSkillControl != null) {
            heroSkillControl.EndCastSequence();
        }
        slideDistance = 0;
        StopAllCoroutines();
        GetCurrentGameplay().OnHeroHitObstacle();
        anim.speed = 1f;
    }
    void SetGameOverState() {
        GetFX().HideRunFx();
        GetCurrentGameplay().SetGameOver();
    }
    public Gameplay GetCurrentGameplay() {
        return listener.GetGameplay();
    }
    public GameVFX GetFX() {
        return listener.GetGameplay().GetVFX();
    }
    
    public void SetSkillReady() {
        if (heroSkillControl != null) {
            heroSkillControl.CanCast();
        }
    }
    public void UnsetSkillReady() {
        if (heroSkillControl != null) {
            heroSkillControl.Normalize();
        }
    }
    public IHeroSkillCtrl GetSkillControl() {
        return heroSkillControl;
    }
    /// <summary>
    /// Call from skeleton animtion for animation step
    /// </summary>
    public void PlayStep() {
        // Plays the footstep sound only while a gameplay exists and is running.
        if (GameplayManager.Instance.GetGameplay() != null 
            && GameplayManager.Instance.GetGameplay().STATE == Gameplay.STATE_RUNNING) {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySFXRepeatedly(SFX.run);
        }
    }
}
