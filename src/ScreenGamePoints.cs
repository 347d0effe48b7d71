/*
 * Shows a score as six digits, each a movie clip cut from the same points texture and placed 20
 * pixels apart from left to right. SetPoints clamps the number, splits it into decimal digits and
 * sets each clip's frame to its digit, with the rightmost clip holding the ones.
 */
using UnityEngine;

/// <summary>
/// Classe que gerencia os points da tela de game.
/// </summary>
public class ScreenGamePoints : GUIContainer
{
	/*-----------------------------------------------------------------------------------*/
	//ATTRIBUTES
	private GUIMovieClip _firstPoint;
	private GUIMovieClip _secondPoint;
	private GUIMovieClip _thirdPoint;
    private GUIMovieClip _fortPoint;
    private GUIMovieClip _fivePoint;
    private GUIMovieClip _sixPoint;
	
    /// <summary>
    /// Set through the points property, this number does not change the shown digits; only
    /// SetPoints updates the frames.
    /// </summary>
    private int _points;


	/*-----------------------------------------------------------------------------------*/
	//CONSTRUCTS
	
	public ScreenGamePoints() : base() {
		InitializeVariables();
		
		/*-------------------------*/
		
		AddChild(_firstPoint);
		AddChild(_secondPoint);
		AddChild(_thirdPoint);
        AddChild(_fortPoint);
        AddChild(_fivePoint);
        AddChild(_sixPoint);
	}
	
	/*-----------------------------------------------------------------------------------*/
	//GETTERS AND SETTERS

	public int points {
		get { return _points; }
		set { _points = value; }
	}
	
	/*-----------------------------------------------------------------------------------*/
	//METHODS

	private void InitializeVariables() {
        float _pointDist = 20;

		_firstPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"),
										 0.0f, 0, 10, 31, 31);
        _secondPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"),
                                         0.0f, 0, 10, 31, 31);
        _secondPoint.x = _pointDist;
        _thirdPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"),
                                         0.0f, 0, 10, 31, 31);
        _thirdPoint.x = _pointDist * 2;
        _fortPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"),
                                       0.0f, 0, 10, 31, 31);
        _fortPoint.x = _pointDist * 3;
        _fivePoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"),
                                        0.0f, 0, 10, 31, 31);
        _fivePoint.x = _pointDist * 4;
        _sixPoint = new GUIMovieClip(string.Empty, GUIManager.GetTexture("points"),
                                      0.0f, 0, 10, 31, 31);
        _sixPoint.x = _pointDist * 5;
	}

    public void SetPoints(int p_number)
    {
        // The clamp keeps the value to at most six digits, all of which the clips can show, and
        // non-negative so the integer divisions below truncate toward the lower digit.
        _points = Mathf.Clamp(p_number, 0, 999999);

        // Each digit is found by cutting off the higher digits (integer divide then multiply by
        // the next power of ten), subtracting the lower ones (the modulo) and dividing by the
        // digit's place. For 4725: _n1 = 5, _n2 = (4725 - 4700 - 5) / 10 = 2, _n3 = (4725 - 4000 -
        // 25) / 100 = 7, _n4 = (4725 - 0 - 725) / 1000 = 4, _n5 = _n6 = 0.
        int _n1 = _points - (_points / 10) * 10;

        int _n2 = (_points - (_points / 100) * 100 - _points % 10) / 10;

        int _n3 = (_points - (_points / 1000) * 1000 - _points % 100) / 100;

        int _n4 = (_points - (_points / 10000) * 10000 - _points % 1000) / 1000;

        int _n5 = (_points - (_points / 100000) * 100000 - _points % 10000) / 10000;

        int _n6 = (_points - (_points / 1000000) * 1000000 - _points % 100000) / 100000;

        // Frames are assigned right to left, so 4725 shows as 0 0 4 7 2 5.
        _sixPoint.frame = _n1;
        _fivePoint.frame = _n2;
        _fortPoint.frame = _n3;
        _thirdPoint.frame = _n4;
        _secondPoint.frame = _n5;
        _firstPoint.frame = _n6;
    }
}
