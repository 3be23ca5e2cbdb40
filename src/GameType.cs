/*
 * Picks first or third person; GameStatus.Start sets thirdPerson from it.
 */
using System;

[Serializable]
public enum GameType
{
    FirstPersonShooter = 0,
    ThirdPersonShooter = 1
}
