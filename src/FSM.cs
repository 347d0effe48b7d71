using UnityEngine;
/// <summary>
/// On each Update the global state executes before the current one.
/// </summary>
public class FSM <EntityType>  {
	
	public EntityType entity;
	
	IState <EntityType> previousState;
	IState <EntityType> currentState;
	IState <EntityType> globalState;
	
	public FSM(EntityType p_entity)
	{
		entity = p_entity;	
	}
	
	public void Update()
	{
		if(globalState != null)
			globalState.Execute(entity);
		
		if(currentState != null)
			currentState.Execute(entity);
	}
	
	public void ChangeState(IState<EntityType> p_newState)
	{
		previousState = currentState;
		
		if(currentState != null)
			currentState.Exit(entity);
		
		currentState = p_newState;
		
		// p_newState must not be null. ReturnToPreviousState keeps the current state when there was
		// no earlier state.
		currentState.Enter(entity);
	}
	
	public void ReturnToPreviousState()
	{
		if(previousState != null)
			ChangeState(previousState);
	}
}
