/*
 * Lays out a ScrollRect's content children as horizontal pages PageStep apart and snaps the
 * content to the nearest page. DistributePages rebuilds one target content position per child and
 * must rerun whenever children change. AddChild only reparents, and RefreshPos re-lays out
 * afterwards. Drag callbacks set _dragging, and OnValueChanged and OnEndDrag call Snap. Snap picks
 * the closest page and, once not dragging and slow enough, sets a target that Update eases toward
 * each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
[AddComponentMenu("Layout/Extensions/Horizontal Scroll Snap")]
public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	public float transitionSpeed = 10f; 
	public Vector2 m_panelDimensions;
	/// <summary>
	/// Spacing in pixels between page anchors and between snap positions.
	/// </summary>
	public int PageStep;
	
	private Transform _content;
	private int _screens = 1;
	private List<Vector3> _positions;
	private ScrollRect _scroll_rect;
	private Vector3 _lerp_target;
	private bool _lerp;
	/// <summary>
	/// Half the ScrollRect's width, added to every page's anchored x.
	/// </summary>
	private int _offset;

	public float m_threshold;
	/// <summary>
	/// Starts true, so Snap does not ease toward a page until the first drag ends.
	/// </summary>
	private bool _dragging = true;
	private int _currentScreen;
	public int CurrentPage { get { return _currentScreen; }}

    private void Start()
	{
		_scroll_rect = gameObject.GetComponent<ScrollRect>();
        // The int cast truncates, so for example a width of 375 gives 187.
        _offset = (int)_scroll_rect.GetComponent<RectTransform>().rect.size.x / 2;

		_content = _scroll_rect.content;
		DistributePages();

		_lerp = false;
		// Maps the page index to 0..1, so page 2 of 5 gives 2/4 = 0.5; with one page or none it
		// uses 0 to avoid dividing by zero.
		_scroll_rect.horizontalNormalizedPosition = _screens > 1 ? (float)_currentScreen / (float)(_screens - 1) : 0f;
	}

    public void AddChild(GameObject GO)
    {
		_scroll_rect.horizontalNormalizedPosition = 0;
        GO.transform.SetParent(_content, false);
    }

	public void RefreshPos()
	{
		DistributePages();
		_scroll_rect.horizontalNormalizedPosition = _screens > 1 ? (float)_currentScreen / (float)(_screens - 1) : 0f;
	}

    private void Update()
	{
		if (_lerp)
		{
			// Lerping by a fixed fraction each frame eases out, and easing stops once within 0.005
			// units of the target.
			_content.localPosition = Vector3.Lerp(_content.localPosition, _lerp_target, transitionSpeed * Time.deltaTime);
			if (Vector3.Distance(_content.localPosition, _lerp_target) < 0.005f){ _lerp = false; }
		}
	}
		
	/// <summary>
	/// Use this function to snap to a specific page within the horizontal scroll
	/// </summary>
	/// <param name="screenIndex">Index of the page/screen that you would like to snap to</param>
	public void GoToScreen(int screenIndex)
	{
		// Out-of-range indices are ignored; valid ones jump at once, with no easing.
		if (screenIndex < _screens && screenIndex >= 0)
		{
			_lerp_target = _positions[screenIndex];
			_content.localPosition = _lerp_target;
			_currentScreen = GetPageforPosition(_lerp_target);
		}
	}
	
	private Vector3 FindClosestFrom(Vector3 start, System.Collections.Generic.List<Vector3> positions)
	{
		Vector3 returnVal = Vector3.zero;
		float distance = Mathf.Infinity;

		foreach (var position in _positions)
		{
			if(Vector3.Distance(start, position) < distance)
			{
				distance = Vector3.Distance(start, position);
				returnVal = position;
			}
		}
		// Returns Vector3.zero when there are no positions.
		return returnVal;
	}

	public int CurrentScreen()
	{
		var closestPosition = FindClosestFrom(_content.localPosition, _positions);
		return _currentScreen = GetPageforPosition(closestPosition);
	}

	private void DistributePages()
	{
		_screens = _content.childCount;

		// Content width spans the gaps between pages: 4 children with PageStep 300 give 900.
		var width = (_screens-1) * PageStep;
		_content.GetComponent<RectTransform>().offsetMax = new Vector2(width, 0);
		_content.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 0);
		
		var xOffset = 0;
		_positions = new List<Vector3>();

		for (int i = 0; i < _content.transform.childCount; i++)
		{
			var panelRect = _content.transform.GetChild(i).gameObject.GetComponent<RectTransform>();

			xOffset = _offset + i * PageStep;
			panelRect.anchoredPosition = new Vector2(xOffset, 0);

			var pos = _content.localPosition;
			// Content x that centers page i, symmetric about zero: with width 900, page 0 is 450
			// and page 3 is -450. The integer division truncates odd widths.
			pos.x = (width/2) - i * PageStep;
			
			_positions.Add(pos);
		}
	}

	/// <summary>
	/// Finds the index of a stored position and falls back to page 0 when none matches.
	/// </summary>
	private int GetPageforPosition(Vector3 pos)
	{
		for (int i = 0; i < _positions.Count; i++)
		{
			if(_positions[i] == pos)
			{
				return i;
			}
		}
		return 0;
	}

    private void OnValidate()
    {
        var childCount = gameObject.GetComponent<ScrollRect>().content.childCount;
        childCount = Mathf.Clamp(childCount, 0, childCount);
    }

    public void RemoveChild(int index, out GameObject ChildRemoved)
    {
		ChildRemoved = null;
		
        // On an out-of-range index it returns early, and ChildRemoved stays null.
        if (index < 0 || index > _content.childCount)
            return;

		_scroll_rect.horizontalNormalizedPosition = 0;

        var content = _content.transform;
        var children = 0;
        foreach (Transform child in content)
        {
            if (children == index)
            {
                // Detaching drops the child from childCount before the relayout; the break stops
                // the loop right after the hierarchy changes.
                child.SetParent(null);
				ChildRemoved = child.gameObject;
                break;
			}
			children++;
        }
		DistributePages();
		// Pulls the current page back onto the last page when the removal shortened the list.
		if (_currentScreen > _screens - 1)
		{		
			_currentScreen = _screens - 1;
		}

		_scroll_rect.horizontalNormalizedPosition = _screens > 1 ? (float)_currentScreen / (float)(_screens - 1) : 0f;
	}

    public void OnValueChanged(Vector2 p_scrollPos)
    {
        Snap();
    }

    private void Snap()
    {
        // Eases only when the horizontal speed is at or below m_threshold and no drag is active;
        // otherwise it cancels easing and just tracks the closest page.
        if (Mathf.Abs(_scroll_rect.velocity.x) <= m_threshold && !_dragging)
        {
            _lerp = true;
            _lerp_target = FindClosestFrom(_content.localPosition, _positions);
            _currentScreen = GetPageforPosition(_lerp_target);
        }
        else {
            _lerp = false;
            var closestPosition = FindClosestFrom(_content.localPosition, _positions);
            _currentScreen = GetPageforPosition(closestPosition);
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _currentScreen = CurrentScreen();
        _lerp = false;
        _dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _dragging = false; 
        _lerp = false;
        Snap();
    }

    public void OnDrag(PointerEventData eventData)
    {
        _lerp = false;
        // A drag arriving while _dragging is false runs the begin-drag steps first.
        if (!_dragging)
        {
            OnBeginDrag(eventData);
            _dragging = true;
        }
    }
}
