using UnityEngine;

/// <summary>
/// One entry of SkillData.moveInfoList. SkillData reads its move fields when moveInfoIndex, and its
/// rotate fields when rotateInfoIndex, is its position plus one, so entry 0 is used at index 1. Its
/// move frames are absolute. SkillData converts them to frames counted from the previous segment's
/// moveEndFrame. A null source passed to the constructor throws.
/// </summary>
[System.Serializable]
public class OptionableSkillMoveData
{
    public OptionableSkillMoveData(OptionableSkillMoveData source)
    {
        this.moveToTarget = source.moveToTarget;
        this.moveToTargetPivotX = source.moveToTargetPivotX;
        this.moveToTargetPivotZ = source.moveToTargetPivotZ;
        this.moveSpeed = source.moveSpeed;
        this.moveXSpeed = source.moveXSpeed;
        this.moveStartFrame = source.moveStartFrame;
        this.moveEndFrame = source.moveEndFrame;
        this.rotateAngle = source.rotateAngle;
        this.rotateType = source.rotateType;
        this.rotateToTarget = source.rotateToTarget;
        this.maxRotateAngleSpeed = source.maxRotateAngleSpeed;
        this.rotateStartFrame = source.rotateStartFrame;
        this.rotateEndFrame = source.rotateEndFrame;
    }

	public bool moveToTarget = false; // 타겟에게 이동
	public float moveToTargetPivotX = 0f; // 타겟에게 이동시 엇나가는 위치
	public float moveToTargetPivotZ = 0f; // 타겟에게 이동시 엇나가는 위치
	public float moveSpeed = 0f; // 이동 속도 [TUNE]
    public float moveXSpeed = 0f;
    public int moveStartFrame = 0; // 이동 시작 프레임
    public int moveEndFrame = 0; // 이동 종료 프레임
    [TooltipAttribute("회전 각도 \n rotateToTarget이 꺼져있어야 동작함")]
	public float rotateAngle = 0f; // 회전 각도
	[TooltipAttribute("회전 타입 \n -참고 : RotateToTarget, moveToTarget 이 켜져있을 때는 RotateType이 무시됨 \n\n" +
		" -RotateAngleValueLegacy:rotateAngle 만큼회전\n" +
		"  (rotageAngle를 넘게 회전하는버그있음)\n" +
		"-RotateAngleValue:rotateAngle 만큼회전 \n" +
		"-RotateTargetLeft:타겟까지 왼쪽 회전 \n" +
		"-RotateTargetRight:타겟까지 오른쪽 회전")]
	public SkillRotateType rotateType = SkillRotateType.None; // 회전 타입
	[TooltipAttribute("회전 시 무조건 타겟을 바라볼지 여부")]
	public bool rotateToTarget = false; // 회전시 타겟에게 회전
	[TooltipAttribute("초당 회전할 최대 각도\n서서히 회전하려면 이 값이 설정되어야 함")]
	public float maxRotateAngleSpeed = 0.0f;
	[TooltipAttribute("회전 시작 프레임")]
	public int rotateStartFrame = 0;
	[TooltipAttribute("회전 종료 프레임")]
	public int rotateEndFrame = 0;
}
