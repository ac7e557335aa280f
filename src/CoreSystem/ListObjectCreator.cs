/*
 * Empty MonoBehaviour; DisallowMultipleComponent allows only one per GameObject.
 */
namespace CoreSystem
{
    using UnityEngine;
    
    
    [DisallowMultipleComponent()]
    public class ListObjectCreator : MonoBehaviour
    {

    }
}
