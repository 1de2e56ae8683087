/*
 * Bit flags stored in one byte; GameAndActor sets both bits, giving 3.
 */
using System;

[Flags]
public enum PropertyTypeFlag : byte {
    None = 0,
    Game = 1 << 0,
    Actor = 1 << 1,
    GameAndActor = Game | Actor
}
