/*
 * Gives the item count for a map's path: 80 for maps 1 to 4 and 60 for every other id.
 */
using UnityEngine;

public class cls_map : MonoBehaviour
{
    public static int total_item_in_path(int id_map)
    {
        int _value = 0;
        switch (id_map)
        {
            case 1:
                _value = 80;
                break;
            case 2:
                _value = 80;
                break;
            case 3:
                _value = 80;
                break;
            case 4:
                _value = 80;
                break;
            case 5:
                _value = 60;
                break;
            case 6:
                _value = 60;
                break;
            // Ids 5 and 6, and any other value including 0 or negative ids, fall through to 60.
            default:
                _value = 60;
                break;
        }
        return _value;
    }
}
