<?xml version="1.0" encoding="utf-8"?>
<ExerciseTemplates>
  <ExerciseTemplate Id="Demo">
    <Scenery>Circuit</Scenery>
    <Title>tm_demo_title</Title>
    <Description>tm_demo_description</Description>
    <Parameters>
      <Parameter key="SCENARIO" value="Circuit" />
    </Parameters>
    <TrainingManagerExercise>
      <Product>ST</Product>
      <Goals>
        <TMGoal>
          <Alias>tm_demo_goal_gate</Alias>
          <Repetitions>1</Repetitions>
        </TMGoal>
      </Goals>
      <SpawnPoints>
        <TMSpawnPoint>
          <Name>Start</Name>
          <Position><x>0</x><y>0</y><z>-10</z></Position>
          <Angle><x>0</x><y>0</y><z>0</z></Angle>
          <InitialSpawnPoint>true</InitialSpawnPoint>
        </TMSpawnPoint>
      </SpawnPoints>
      <Triggers>
        <TMTrigger>
          <Name>Gate</Name>
          <Position><x>0</x><y>1</y><z>10</z></Position>
          <Angle><x>0</x><y>0</y><z>0</z></Angle>
          <Size><x>6</x><y>3</y><z>2</z></Size>
          <HaloType>Box</HaloType>
          <Visible>true</Visible>
          <Enabled>false</Enabled>
          <Scripts>
            <TMScript>
              <FileName>gate.mojo</FileName>
              <MethodName>OnEnter</MethodName>
            </TMScript>
          </Scripts>
        </TMTrigger>
      </Triggers>
      <Routes>
        <userVehicle>
          <info>
            <name>Demo route</name>
          </info>
          <points>
            <RoutePoint direction="None" laneId="-1" pointId="-1"><position><x>0</x><y>0</y><z>-10</z></position></RoutePoint>
            <RoutePoint direction="None" laneId="-1" pointId="-1"><position><x>0</x><y>0</y><z>10</z></position></RoutePoint>
            <RoutePoint direction="Right" laneId="-1" pointId="-1"><position><x>0</x><y>0</y><z>25</z></position></RoutePoint>
            <RoutePoint direction="None" laneId="-1" pointId="-1"><position><x>200</x><y>0</y><z>25</z></position></RoutePoint>
          </points>
        </userVehicle>
      </Routes>
      <RuntimeScripts>
        <TMScript>
          <FileName>start.mojo</FileName>
          <MethodName>OnStart</MethodName>
        </TMScript>
      </RuntimeScripts>
    </TrainingManagerExercise>
  </ExerciseTemplate>
</ExerciseTemplates>
