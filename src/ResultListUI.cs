/*
 * Plays the results screen. Each enable resets the cup and flag, the totals and the scroll state,
 * rebuilds one row per result node under the grid, then starts Animate. Animate slides the rows in
 * one by one, springing the grid once more than rowCount rows are shown, then reveals the points
 * total and, at game over, the money total, or otherwise the next-round counter. Stop halts the
 * animation, both counters and the audio; OnDisable clears the rows. gridPos holds the grid's rest
 * position and is restored on every enable and clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ResultListUI : MonoBehaviour {

    private List<ResultNodeUI> nodes = new List<ResultNodeUI>();

    [SerializeField]
    private GameObject bonusPrizeTitle;

    /// <summary>
    /// Rows shown before the grid starts to move; from row rowCount on, each new row springs the
    /// grid by one row.
    /// </summary>
    [SerializeField]
    private int rowCount = 4;

    [SerializeField]
    private GameObject scrollArea;

    /// <summary>
    /// Taken off the row's y before the grid springs to the negated position.
    /// </summary>
    [SerializeField]
    private float yPadding = 4f;

    [SerializeField]
    private GameObject resultNode;

    [SerializeField]
    private GameObject totalMoney;

    [SerializeField]
    private GameObject totalPts;

    [SerializeField]
    private GameObject cup;

    [SerializeField]
    private GameObject flag;

    PositionTweener cupAndFlagPosition;

    CountToValue totalPtsCounter;
    CountToValue totalMoneyCounter;

    [SerializeField]
    private GameObject roundWillStartCounter;

    /// <summary>
    /// Serialized fallbacks; OnEnable replaces them with the counter's label whenever a
    /// CountToValue is present.
    /// </summary>
    [SerializeField]
    private UILabel totalMoneyLabel;
    [SerializeField]
    private UILabel totalPtsLabel;

    private ScaleTweener totalPtsScaleEffect;

    private ScaleTweener totalMoneyScaleEffect;

    private UIScrollView scrollView;
    private UIGrid grid;

    /// <summary>
    /// Set in Start; the first OnEnable runs before Start, so it leaves the grid where it is.
    /// </summary>
    private bool started = false;

    /// <summary>
    /// Kept so that a re-enable or Stop can halt an animation that is still running.
    /// </summary>
    private Coroutine animateRoutine;

    private void Awake()
    {
        grid = GetComponentInChildren<UIGrid>();
        scrollView = GetComponentInChildren<UIScrollView>();
        // Captured in Awake so that ClearNodes during the first OnEnable has a position to
        // restore.
        gridPos = grid.transform.localPosition;
    }

    private void Start()
    {
        started = true;
        // gridPos holds the grid's own position until GridPos saves it again 0.2 s after Start, so
        // the first enable keeps the grid where it is.
        Invoke(gridPosFunc, 0.2f);
    }

    Vector3 gridPos = Vector3.zero;

    private const string gridPosFunc = "GridPos";

    private void GridPos()
    {

        // Whatever position the grid has 0.2 s after Start becomes the rest position used by later
        // enables and by ClearNodes.
        gridPos = grid.transform.localPosition;
    }

    void OnEnable() {
        
        if (cup && flag) {
            // The tweener is searched from the cup upward; it plays only on the path that shows
            // the round-start counter.
            cupAndFlagPosition = cup.GetComponentInParent<PositionTweener>();

        }

        // The flag is left as it was on bonus stages.
        if (LevelManager.Instance.isBonusStage) {
            //bonus stage only opens cup
            if (cup) {
                cup.SetActive(true);
            }
        }
        else if (cup && flag) {
            // The cup shows only when it was won and the cups list is not empty; otherwise the
            // flag shows.
            bool wonCup = LevelManager.Instance.results.wonCup && LevelManager.Instance.results.cups.Count > 0;
            cup.SetActive(wonCup);
            flag.SetActive(!wonCup);
        }

        if (totalMoney != null) {

            totalMoneyCounter = totalMoney.GetComponent<CountToValue>();
            if (totalMoneyCounter != null)
            {
                totalMoneyLabel = totalMoneyCounter.label;
            }
            totalMoneyScaleEffect = totalMoney.GetComponent<ScaleTweener>();
            // Both totals stay hidden until Animate reveals them.
            totalMoney.SetActive(false);
        }

        if (totalPts != null) {


            totalPtsCounter = totalPts.GetComponent<CountToValue>();
            if (totalPtsCounter != null)
            {
                totalPtsLabel = totalPtsCounter.label;
            }

            totalPtsScaleEffect = totalPts.GetComponent<ScaleTweener>();
            totalPts.SetActive(false);
        }

        // A routine from an earlier enable is stopped so that two routines never drive the same
        // rows.
        if (animateRoutine != null) {
            StopCoroutine(animateRoutine);
        }

        if (started) {
            grid.transform.localPosition = gridPos;
        }

        scrollArea.SetActive(false);

        if (roundWillStartCounter) {
            roundWillStartCounter.SetActive(false);
        }

        if (bonusPrizeTitle) {
            bonusPrizeTitle.SetActive(false);
        }


        if (totalMoneyLabel)
        {
            totalMoneyLabel.text = "0";
        }

        // The old row references are dropped; ClearNodes below removes the old row objects from
        // the grid.
        nodes = new List<ResultNodeUI>();
        scrollView.ResetPosition();
        ClearNodes();
        scrollView.RestrictWithinBounds(true);

        // Rows follow the order of the result nodes; each row's Set parks it at x 3000 until
        // Animate tweens it to zero.
        for (int i = 0; i < LevelManager.Instance.results.nodes.Count; i++) {
            GameObject nd = Custom.CreateObject(resultNode, grid.transform);
            ResultNodeUI rui = nd.GetComponentInChildren<ResultNodeUI>();
            rui.Set(LevelManager.Instance.results.nodes[i]);
            nodes.Add(rui);
        }

        grid.Reposition();

        animateRoutine = StartCoroutine(Animate());
    }

    /// <summary>
    /// Springs the grid to the negated row position shifted by yPadding: a row at (0, -120) with a
    /// padding of 4 sends the grid to (0, 124), with strength 8.
    /// </summary>
    void Spring(Vector3 pos) {
        Vector3 newPos = new Vector3(pos.x, pos.y - yPadding, pos.z);
        SpringPosition.Begin(grid.gameObject, -newPos, 8f);
    }

    IEnumerator Animate() {

        // A high score plays its sound and adds 0.3 s before the first row.
        if (LevelManager.Instance.results.isHiScore) {
            AudioController.Instance.HiScore(true);
            yield return Yielders.Get(0.3f);
        }

        yield return Yielders.Get(0.2f);
        for (int i = 0; i < nodes.Count; i++) {
            // With rowCount 4, rows 0 to 3 appear in place; before row 4 the grid springs to row
            // 1, and before row 5 to row 2.
            if (i >= rowCount) {
                yield return Yielders.Get(0.35f);
                Spring(nodes[i - rowCount + 1].pos);
                yield return Yielders.Get(0.2f);
            }
            AudioController.Instance.GameOverRow(true);

            // The scroll view is reset once, at the first row, after layout and before any spring.
            if (i == 0) {
                scrollView.ResetPosition();
                scrollView.RestrictWithinBounds(true);
            }

            // Each row slides from x 3000 to its slot at zero over 0.2 s.
            TweenPosition.Begin(nodes[i].gameObject, 0.2f, Vector3.zero);

            yield return Yielders.Get(0.3f);
        }

        if (LevelManager.Instance.isBonusStage && bonusPrizeTitle != null) {
            yield return Yielders.Get(0.5f);
            bonusPrizeTitle.SetActive(true);
        }

        // The scroll area stays hidden between bonus rounds and shows at game over or on normal
        // stages.
        if (LevelManager.Instance.isBonusStage && LevelManager.Instance.levelState != LevelState.GameOver) {
            scrollArea.SetActive(false);
        }
        else {
            scrollArea.SetActive(true);
        }

        Func<int, string> formatter = Custom.ToPts;

        if (totalPts != null) {
            totalPts.SetActive(true);

            int pts = LevelManager.Instance.results.totalPts;

            // Between bonus rounds the bonus points total is counted instead of the overall total.
            if (LevelManager.Instance.isBonusStage && LevelManager.Instance.levelState != LevelState.GameOver) {
                pts = LevelManager.Instance.results.totalBonusPts;
            }

            // Without a counter the total is written straight to the label, with no counting.
            if (totalPtsCounter != null)
            {
                totalPtsCounter.StartCounting(pts, 0.1f, formatter);
            }
            else if (totalPtsLabel != null)
            {
                totalPtsLabel.text = Custom.ToPts(pts);
            }

        }


        // At game over, after 2 s the points scale effect plays, then 0.4 s later the money total
        // appears with its own scale effect and counts up as currency.
        if (totalMoney != null && LevelManager.Instance.levelState == LevelState.GameOver) {

            yield return Yielders.Get(2f);

            totalPtsScaleEffect.Tween(false);
            yield return Yielders.Get(0.4f);
            totalMoney.SetActive(true);
            totalMoneyScaleEffect.Tween(false);

            formatter = Custom.ToCurrency;
            AudioController.Instance.TotalEarnings(true);

            if (totalMoneyCounter != null)
            {
                totalMoneyCounter.StartCounting(LevelManager.Instance.results.totalMoney, 0f, formatter);
            }
            else if (totalMoneyLabel != null)
            {
                totalMoneyLabel.text = Custom.ToCurrency(LevelManager.Instance.results.totalMoney);
            }
        }

        else if (roundWillStartCounter != null) {

            // On the non-game-over path the cup and flag tween plays before the round-start
            // counter shows.
            if (cupAndFlagPosition) {
                cupAndFlagPosition.Tween();
            }

            roundWillStartCounter.SetActive(true);
        }
    }

    private void OnDisable() {
        ClearNodes();
    }

    /// <summary>
    /// Detaches every child from the grid's list, clears the grid transform's children through
    /// Custom.ClearNodes, and resets the scroll view. gridPos is written both before and after that
    /// reset, so the grid ends at its rest position.
    /// </summary>
    private void ClearNodes() {

        List<Transform> children = grid.GetChildList();
        foreach (Transform child in children) {
            grid.RemoveChild(child);   
        }


        Custom.ClearNodes(grid.transform);
        grid.transform.localPosition = gridPos;

        scrollView.ResetPosition();
        scrollView.RestrictWithinBounds(true);

        grid.transform.localPosition = gridPos;

    }

    /// <summary>
    /// Halts what is in progress without removing rows: it hides the round counter, stops Animate
    /// and both counters, and stops all audio.
    /// </summary>
    public void Stop() {
        if (roundWillStartCounter != null) {
            roundWillStartCounter.SetActive(false);
        }

        if (animateRoutine != null) {
            StopCoroutine(animateRoutine);
            // Nulling the handle means a second call doesn't stop the same routine again.
            animateRoutine = null;
        }

        if (totalMoneyCounter != null) {
            totalMoneyCounter.Stop();
        }

        if (totalPtsCounter != null)
        {
            totalPtsCounter.Stop();
        }

        AudioController.Instance.StopAll();
    }

}
