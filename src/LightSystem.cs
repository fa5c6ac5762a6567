using UnityEngine;
using Monster;

public class LightSystem : TManager<LightSystem>
{
}
