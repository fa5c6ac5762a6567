using UnityEngine;

public class DamageManager
{
}
