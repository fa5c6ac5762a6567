using UnityEngine;
using Monster;

public class ShaderManager : TManager<ShaderManager>
{
}
