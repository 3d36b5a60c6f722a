/*
 * Serializable data classes for tutorial steps and events, filled by JsonConvert from the tutorial
 * resources. Each constructor creates its nested objects, so a JSON entry that omits them still
 * gets non-null defaults. Each ShallowCopy gives the copy its own nested transform, image, text
 * and node objects; strings stay shared and numbers, flags and the enum are copied by value.
 */
using System;
using UnityEngine;

using BrataRen.Tutorial;

[Serializable]
public class TutorialStepData {
    public string stepName;
    public string stepId;

    public bool isGamePaused;
        
    public bool isNextButtonActive;
    public TransfomData nbTransform;

    public float nbShowDelay;

    public bool isDialogue;
    public TransfomData dTransform;

    public bool isHighlight;
    public float hlCurveRadius;
    public float hlFeather;
    public TransfomData hlTransform;

    public TextData[] textDatas;
    public ImageData[] imageDatas;

    public bool isHandActive;
    public AnimationType handAnimType;
    public TransfomData handTransform;
    public float handAnimDuration;
    public float handStartX;
    public float handStartY;
    public float handEndX;
    public float handEndY;

    public bool isTutorialImageActive;
    public ImageData tImageData;

    /// <summary>
    /// Matched against TutorialEventData.eventName, and against the event published on the
    /// TutorialBus that shows this step.
    /// </summary>
    public string eventTriggeredBy;
    /// <summary>
    /// Published after this step completes; "tutorialStepEnd" ends the tutorial.
    /// </summary>
    public string eventToTrigger;
    public bool isEventTriggeredByCheckpoint;

    public string stepInfo;
    public NodeData nodeData;

    /// <summary>
    /// textDatas and imageDatas aren't created here, so they stay null unless the JSON supplies
    /// them.
    /// </summary>
    public TutorialStepData() {
        nbTransform = new TransfomData();
        dTransform = new TransfomData();
        hlTransform = new TransfomData();
        handTransform = new TransfomData();
        tImageData = new ImageData();
        nodeData = new NodeData();
    }

    public TutorialStepData ShallowCopy() {
        // MemberwiseClone copies every field, references included, and the lines below replace
        // each non-string reference field with a fresh copy; textDatas and imageDatas must be
        // non-null, since their Length is read.
        TutorialStepData newStepData = (TutorialStepData)this.MemberwiseClone();
        newStepData.textDatas = new TextData[this.textDatas.Length];
        for (int i = 0; i < newStepData.textDatas.Length; i++) {
            newStepData.textDatas[i] = this.textDatas[i].ShallowCopy();
        }
        newStepData.imageDatas = new ImageData[this.imageDatas.Length];
        for (int i = 0; i < newStepData.imageDatas.Length; i++) {
            newStepData.imageDatas[i] = this.imageDatas[i].ShallowCopy();
        }
        newStepData.tImageData = this.tImageData.ShallowCopy();
        newStepData.dTransform = this.dTransform.ShallowCopy();
        newStepData.nbTransform = this.nbTransform.ShallowCopy();
        newStepData.hlTransform = this.hlTransform.ShallowCopy();
        newStepData.handTransform = this.handTransform.ShallowCopy();
        newStepData.nodeData = this.nodeData.ShallowCopy();
        return newStepData;
    }
}

[Serializable]
public class TransfomData {
    public float positionX;
    public float positionY;
    public float sizeX;
    public float sizeY;
    public float anchorMaxX;
    public float anchorMaxY;
    public float anchorMinX;
    public float anchorMinY;
    public float pivotX;
    public float pivotY;

    public TransfomData() {
    }

    public TransfomData ShallowCopy() {
        // Every field is a float, so the member-wise copy shares nothing with the source.
        TransfomData newTransform = (TransfomData)this.MemberwiseClone();
        return newTransform;
    }
}

[Serializable]
public class ImageData {
    public string imageName;
    public TransfomData imageTransform;
    public float rotationZ;

    public ImageData() {
        imageTransform = new TransfomData();
    }

    public ImageData ShallowCopy() {
        ImageData newImageData = (ImageData)this.MemberwiseClone();
        // The nested transform is copied too, so moving the copy's image leaves the source's image
        // alone.
        newImageData.imageTransform = this.imageTransform.ShallowCopy();
        return newImageData;
    }
}

[Serializable]
public class TextData {
    public string textString;
    public TransfomData textTransform;
    public float fontSize;

    public TextData() {
        textTransform = new TransfomData();
    }

    public TextData ShallowCopy() {
        TextData newTextData = (TextData)this.MemberwiseClone();
        newTextData.textTransform = this.textTransform.ShallowCopy();
        return newTextData;
    }
}

[Serializable]
public class TutorialEventData {
    /// <summary>
    /// The key that GetTutorialEventData searches on; tutorialName below is sent to analytics when
    /// a step triggered by this event completes.
    /// </summary>
    public string eventName;
    public string eventInfo;
    public string tutorialName;
    public int predefinedEventIndex;
    public bool isHiddenInEditor;
    public NodeData nodeData;

    public TutorialEventData() {
        nodeData = new NodeData();
    }

    public TutorialEventData ShallowCopy() {
        TutorialEventData newEventData = (TutorialEventData)this.MemberwiseClone();
        newEventData.nodeData = this.nodeData.ShallowCopy();
        return newEventData;
    }
}

[Serializable]
public class NodeData {
    public float posX;
    public float posY;

    public NodeData() { }

    public NodeData ShallowCopy() {
        NodeData newNodeData = (NodeData)this.MemberwiseClone();
        return newNodeData;
    }
}
