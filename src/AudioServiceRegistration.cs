/*
 * Binds AudioService to the generic MonoBehaviour service registration base and adds nothing more.
 */
using UnityEngine;
using QuameVio.Audio;

public class AudioServiceRegistration : GenericMBServiceRegistration<AudioService>
{

}
