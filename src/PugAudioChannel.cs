/*
 * Declares one shared static audio channel for coins, built once from fixed constructor arguments.
 */
using QuameVio.Audio;
using UnityEngine;
using Extensions;


public class PugAudioChannel
{
    public static readonly AudioChannel COINS = new AudioChannel(1, "coins", 1);
}
