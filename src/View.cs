using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// base class of view
/// </summary>
public class View 
{
   
	
}
