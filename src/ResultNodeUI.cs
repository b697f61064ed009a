/*
 * One row of the results list. Set fills the points, the localized title and the score from a
 * result node and parks the row at x 3000 for the list to slide in; pos gives the parent's local
 * position, which the list uses to spring its grid.
 */
using UnityEngine;

public class ResultNodeUI : MonoBehaviour {
    internal enum ResultType {
        Round, GameOver
    }

    private ResultListUI parent;

    [SerializeField]
    private UILabel title;
    [SerializeField]
    private UILabel score;
    public CountToValue pts;

    private const string sifir = "0";

    public void Set(ResultNode node) {

        pts.label.text = Custom.ToPts(node.pts);
        title.text = Custom.GetLocalizeStr(node.localizeKey, string.Empty);
        score.text = node.score;

        transform.localPosition = new Vector3(3000f, 0, 0);

    }

    public Vector3 pos {
        get {
            return transform.parent.localPosition;
        }
    }

}
