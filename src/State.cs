/*
 * Lists the game's screens: menu, character choice, first level, credits.
 */
using UnityEngine;

public enum State
{
    MENU,
    CHOIXPERSO,
    LEVEL01,
    CREDITS,
}
