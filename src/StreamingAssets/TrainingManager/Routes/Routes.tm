<?xml version="1.0" encoding="utf-8"?>
<ExerciseTemplates>
  <ExerciseTemplate Id="Routes">
    <Scenery>Circuit</Scenery>
    <Title>tm_routes_title</Title>
    <Description>tm_routes_description</Description>
    <TrainingManagerExercise>
      <SpawnPoints>
        <TMSpawnPoint>
          <Name>Start</Name>
          <Position><x>0</x><y>0</y><z>-10</z></Position>
          <Angle><x>0</x><y>0</y><z>0</z></Angle>
          <InitialSpawnPoint>true</InitialSpawnPoint>
        </TMSpawnPoint>
      </SpawnPoints>
      <CircuitLines>
        <CircuitLineController>
          <CircuitLineData id="1" name="1">
            <lineColor><r>1</r><g>1</g><b>0</b><a>1</a></lineColor>
            <lineWidth>0.2</lineWidth>
            <circuitLineNodes>
              <circuitLineNode><id>0</id><belongingLineId>1</belongingLineId><nodePos><x>-3</x><y>0</y><z>0</z></nodePos><isPartOfLineRenderPath>true</isPartOfLineRenderPath></circuitLineNode>
              <circuitLineNode><id>1</id><belongingLineId>1</belongingLineId><nodePos><x>-3</x><y>0</y><z>20</z></nodePos><isPartOfLineRenderPath>true</isPartOfLineRenderPath></circuitLineNode>
            </circuitLineNodes>
            <floorPoints>
              <floorPoint><x>-3</x><y>0</y><z>0</z></floorPoint>
              <floorPoint><x>-3</x><y>0</y><z>20</z></floorPoint>
            </floorPoints>
          </CircuitLineData>
        </CircuitLineController>
      </CircuitLines>
      <FreeRoutes>
        <FreeRouteController>
          <FreeRouteData id="7" name="Walker">
            <prefab>FreeRoutePedestrian</prefab>
            <loop>false</loop>
            <initialSpeed>1</initialSpeed>
            <Scripts />
            <freeRouteNodes>
              <freeRouteNode><id>0</id><belongingRouteId>7</belongingRouteId><nodePos><x>5</x><y>0</y><z>0</z></nodePos><maxSpeed>1.5</maxSpeed><accelerationInms2>1</accelerationInms2><brakeIntensity>1</brakeIntensity><isPartOfLineRenderPath>true</isPartOfLineRenderPath></freeRouteNode>
              <freeRouteNode><id>1</id><belongingRouteId>7</belongingRouteId><nodePos><x>5</x><y>0</y><z>6</z></nodePos><maxSpeed>1.5</maxSpeed><accelerationInms2>1</accelerationInms2><brakeIntensity>1</brakeIntensity><isPartOfLineRenderPath>true</isPartOfLineRenderPath></freeRouteNode>
            </freeRouteNodes>
            <floorPoints>
              <floorPoint><x>5</x><y>0</y><z>0</z></floorPoint>
              <floorPoint><x>5</x><y>0</y><z>6</z></floorPoint>
            </floorPoints>
          </FreeRouteData>
        </FreeRouteController>
      </FreeRoutes>
      <RuntimeScripts>
        <TMScript>
          <FileName>start.mojo</FileName>
          <MethodName>OnStart</MethodName>
        </TMScript>
      </RuntimeScripts>
    </TrainingManagerExercise>
  </ExerciseTemplate>
</ExerciseTemplates>
