/*
 * Binds BackButtonService to the generic MonoBehaviour service registration base, with no added
 * members.
 */
using UnityEngine;

public class BackButtonServiceRegistration : GenericMBServiceRegistration<BackButtonService>
{}
