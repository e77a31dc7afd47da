/*
 * Mouse event component typed for FormsMathForm targets, with no members of its own.
 */
using UnityEngine;
using EduUtils.Events;

public class FormsMathFormEvent : GenericMouseEvent<FormsMathForm>
{

}
