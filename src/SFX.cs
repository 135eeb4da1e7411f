/*
 * Enumerates sound-effect identifiers, one name per effect, numbered implicitly from zero in
 * declaration order.
 */
using UnityEngine;
using UnityEngine.UI;
using BG;


public enum SFX
{
    /// <summary>
    /// button_next is 0 and countdown is 37; inserting or reordering names shifts every later value
    /// and changes any number already stored.
    /// </summary>
    button_next,
    button_back,
    activate_shield,
    bobskill_sheild_on,
    change_lane,
    buy_coin,
    buy_item,
    charlesskill_off,
    charlesskill_on,
    charles_throw,
    obstacle_destroyed,
    collect_coin,
    collect_magnet,
    collect_orb,
    hanaskill_poof_on,
    hit_enemy,
    hit_obstacle,
    hugoskill_off,
    hugoskill_on,
    jump,
    lose,
    muraskill_off,
    muraskill_on,
    muraskill_slice,
    noirskill_off,
    noirskill_on,
    oliverskill_air,
    oliverskill_landing,
    oliverskill_startjump,
    revive,
    run,
    shield_break,
    slide,
    start_dash,
    end_dash,
    start_run,
    water_splash,
    countdown
}
